using System;
using System.Collections.Generic;
using System.IO;
using InControl;
using UnityEngine;
using Xunit;
using static Tallowmere2.Tests.MenusInputScene;

namespace Tallowmere2.Tests
{
    public class InputSetupTests : MenusInputTest
    {
        [Fact]
        public void ControllerButtonPressedForABindingIsSavedAndComesBackNextLaunch()
        {
            BuildScene();
            Player player = Make<Player>(0);
            player.type = PlayerType.HumanPlayer;
            player.controllerProfile = ControllerProfile.CreateNewControllerProfile(ControllerProfileID.Player1, true);
            KeyboardProfile keyboardProfile = KeyboardProfile.CreateNewKeyboardProfile(KeyboardProfileID.RegularPlayer, true);
            var gamepad = new InControl.InputDevice("Pad");
            player.InputDevice = ConnectGamepad(gamepad, (InputDeviceButtonID.Action1, InputControlType.Action1), (InputDeviceButtonID.LeftBumper, InputControlType.LeftBumper));
            // The listening state is polled after the pad's buttons each frame.
            db.gameState_listeningForControllerButton = Make<GameState_ListeningForControllerButton>(0);

            ControllerButtonBinding jump = player.controllerProfile.GetControllerButtonBinding(InputActionID.Creature_Jump);
            Assert.Equal(InputDeviceButtonID.Action1, jump.mainButtonID);
            new Action_ControllerProfile_PromptUserToPressButtonForButtonBinding(player, jump).ExecuteAction();
            Assert.True(db.gameState_listeningForControllerButton.IsOnStack);
            PlayerLoop.RunFrames(20);
            Assert.True(game._alertBox.IsShowingAlertWithID(AlertID.ListeningForControllerButton));

            gamepad.GetControl(InputControlType.LeftBumper).SetValue(1f);
            PlayerLoop.RunFrames(2);
            Assert.True(InputDeviceButtonID.LeftBumper == jump.mainButtonID, string.Join("\n", exceptions));
            Assert.False(db.gameState_listeningForControllerButton.IsOnStack);
            Assert.False(game._alertBox.IsShowingAlertWithID(AlertID.ListeningForControllerButton));
            Assert.True(System.IO.File.Exists(Path.Combine(dataPath, "Options.t2")), string.Join("\n", exceptions));

            // The keyboard's prompt sets a combo the same way.
            KeyCodeBinding chat = keyboardProfile.GetKeyCodeBinding(InputActionID.Chat_OpenPanel);
            chat.mainKeyCodeCombo = new KeyCodeCombo(KeyCode.LeftShift, KeyCode.T);
            keyboardProfile.HasBeenEdited = true;
            Options.CommitOptionsFileToDisk();

            // Next launch: new profiles, then the files are read and the options imported.
            game.controllerProfiles.Clear();
            game.dictionary_controllerProfileIDs_controllerProfiles.Clear();
            game.keyboardProfiles.Clear();
            ControllerProfile controllerProfile = ControllerProfile.CreateNewControllerProfile(ControllerProfileID.Player1, true);
            keyboardProfile = KeyboardProfile.CreateNewKeyboardProfile(KeyboardProfileID.RegularPlayer, true);
            Assert.Equal(InputDeviceButtonID.Action1, controllerProfile.GetControllerButtonBinding(InputActionID.Creature_Jump).mainButtonID);
            app.fileSystem.LoadFilesFromDiskOrCloud();
            Options.ImportOptionsFromDisk();

            Assert.Equal(InputDeviceButtonID.LeftBumper, controllerProfile.GetControllerButtonBinding(InputActionID.Creature_Jump).mainButtonID);
            Assert.Equal(new[] { KeyCode.LeftShift, KeyCode.T }, keyboardProfile.GetKeyCodeBinding(InputActionID.Chat_OpenPanel).mainKeyCodeCombo.keyCodes);
        }
    }
}
