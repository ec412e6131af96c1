/*
 * Drives the input-setup menus frame by frame: it builds the scene, simulates pad buttons and key
 * presses, then checks bindings, game states and alerts. Changed bindings are committed to
 * Options.t2 in the data folder the base class sets. A "next launch" is simulated by clearing the
 * game's profile lists, creating new profiles, then loading the files and importing the options.
 * Other checks walk the device assigner as two couch players claim pads, and exercise the
 * key-binding category's entries, prompt, reset and right panel. Assertion messages join the
 * collected exceptions, so a failure shows what was thrown during the frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;
using static Tallowmere2.Tests.MenusInputScene;
using Object = UnityEngine.Object;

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
            // Player one's controller profile and the regular keyboard profile are created new, so
            // their bindings start at the defaults.
            player.controllerProfile = ControllerProfile.CreateNewControllerProfile(ControllerProfileID.Player1, true);
            KeyboardProfile keyboardProfile = KeyboardProfile.CreateNewKeyboardProfile(KeyboardProfileID.RegularPlayer, true);
            var gamepad = new InControl.InputDevice("Pad");
            // The pad exposes only Action1 and LeftBumper, each mapped to a game button id.
            player.InputDevice = ConnectGamepad(gamepad, (InputDeviceButtonID.Action1, InputControlType.Action1), (InputDeviceButtonID.LeftBumper, InputControlType.LeftBumper));
            // The listening state is polled after the pad's buttons each frame.
            db.gameState_listeningForControllerButton = Make<GameState_ListeningForControllerButton>(0);

            // Jump's default main button is Action1, the value the prompt is about to replace.
            ControllerButtonBinding jump = player.controllerProfile.GetControllerButtonBinding(InputActionID.Creature_Jump);
            Assert.Equal(InputDeviceButtonID.Action1, jump.mainButtonID);
            // The prompt pushes the listening state; the 20 frames that follow give the alert time
            // to appear.
            new Action_ControllerProfile_PromptUserToPressButtonForButtonBinding(player, jump).ExecuteAction();
            Assert.True(db.gameState_listeningForControllerButton.IsOnStack);
            PlayerLoop.RunFrames(20);
            Assert.True(game._alertBox.IsShowingAlertWithID(AlertID.ListeningForControllerButton));

            // Holding the left bumper is taken as the answer within two frames. It becomes jump's
            // main button, the state leaves the stack, the alert closes and the options file is
            // written under dataPath.
            gamepad.GetControl(InputControlType.LeftBumper).SetValue(1f);
            PlayerLoop.RunFrames(2);
            Assert.True(InputDeviceButtonID.LeftBumper == jump.mainButtonID, string.Join("\n", exceptions));
            Assert.False(db.gameState_listeningForControllerButton.IsOnStack);
            Assert.False(game._alertBox.IsShowingAlertWithID(AlertID.ListeningForControllerButton));
            Assert.True(System.IO.File.Exists(Path.Combine(dataPath, "Options.t2")), string.Join("\n", exceptions));

            // The keyboard's prompt sets a combo the same way.
            KeyCodeBinding chat = keyboardProfile.GetKeyCodeBinding(InputActionID.Chat_OpenPanel);
            // This binding is set directly and the profile marked edited, so the commit below
            // writes it too.
            chat.mainKeyCodeCombo = new KeyCodeCombo(KeyCode.LeftShift, KeyCode.T);
            keyboardProfile.HasBeenEdited = true;
            Options.CommitOptionsFileToDisk();

            // Next launch: new profiles, then the files are read and the options imported.
            game.controllerProfiles.Clear();
            // Clearing both the list and the id dictionary leaves only the profiles created next.
            game.dictionary_controllerProfileIDs_controllerProfiles.Clear();
            game.keyboardProfiles.Clear();
            ControllerProfile controllerProfile = ControllerProfile.CreateNewControllerProfile(ControllerProfileID.Player1, true);
            keyboardProfile = KeyboardProfile.CreateNewKeyboardProfile(KeyboardProfileID.RegularPlayer, true);
            // The new profile starts at Action1 again, so a LeftBumper after import can only have
            // come from the file.
            Assert.Equal(InputDeviceButtonID.Action1, controllerProfile.GetControllerButtonBinding(InputActionID.Creature_Jump).mainButtonID);
            // Files are loaded first; options are then imported into the profiles that exist now.
            app.fileSystem.LoadFilesFromDiskOrCloud();
            Options.ImportOptionsFromDisk();

            Assert.Equal(InputDeviceButtonID.LeftBumper, controllerProfile.GetControllerButtonBinding(InputActionID.Creature_Jump).mainButtonID);
            Assert.Equal(new[] { KeyCode.LeftShift, KeyCode.T }, keyboardProfile.GetKeyCodeBinding(InputActionID.Chat_OpenPanel).mainKeyCodeCombo.keyCodes);
        }

        /// <summary>
        /// Counts runs of the assigner's final action; the couch check expects exactly one.
        /// </summary>
        sealed class FinalAction : Action
        {
            public int runs;
            public override void ExecuteAction() { runs++; }
        }

        [Fact]
        public void CouchPlayersClaimPadsInTurnWithBothBumpersAndAPadAlreadyTakenIsRefused()
        {
            BuildScene();
            Player one = Make<Player>(0), two = Make<Player>(0);
            one.type = two.type = PlayerType.HumanPlayer;
            // Both players go into the human-player list, in the order the assigner takes them.
            game._humanPlayers_internal.AddRange(new[] { one, two });
            InputDeviceAssigner assigner = game.inputDeviceAssigner;
            Fill(assigner, 2);
            assigner.playerIcons = new InputDeviceAssignerPlayerIcon[4];
            // Four icons are supplied even though only two players are asked for.
            for (int i = 0; i < 4; i++) assigner.playerIcons[i] = Make<InputDeviceAssignerPlayerIcon>(2);
            var padA = new InControl.InputDevice("PadA");
            var padB = new InControl.InputDevice("PadB");
            var bumpers = new[] { (InputDeviceButtonID.LeftBumper, InputControlType.LeftBumper), (InputDeviceButtonID.RightBumper, InputControlType.RightBumper) };
            // Both pads expose both bumpers. The dictionary entries below map each InControl
            // device to the game device a player receives.
            InputDevice deviceA = ConnectGamepad(padA, bumpers), deviceB = ConnectGamepad(padB, bumpers);
            app.currentPlatform.dict_inControlInputDevices_t2InputDevices.Add(padA, deviceA);
            app.currentPlatform.dict_inControlInputDevices_t2InputDevices.Add(padB, deviceB);
            Make<InControlManager>(0);
            var finalAction = new FinalAction();

            // Asks for two players, with the final action to run once the assignment finishes.
            new Action_ShowInputDeviceAssigner(2, InputDeviceAssignerIntention.ExecuteAction, finalAction).ExecuteAction();
            Assert.True(db.database2.gameState_usingInputDeviceAssigner.IsOnStack);
            Assert.Same(one, assigner.currentPlayer);

            // One bumper is not enough; both claim the pad for player one.
            padA.GetControl(InputControlType.LeftBumper).SetValue(1f);
            PlayerLoop.RunFrames(2);
            // With one bumper held, no device is assigned yet.
            Assert.Null(one.InputDevice);
            padA.GetControl(InputControlType.RightBumper).SetValue(1f);
            PlayerLoop.RunFrames(2);
            Assert.Same(deviceA, one.InputDevice);
            // The 80 frames let the assigner move from player one to player two.
            PlayerLoop.RunFrames(80);
            Assert.Same(two, assigner.currentPlayer);

            // Player two can't take the same pad; the other pad is theirs.
            PlayerLoop.RunFrames(5);
            // Pad A's bumpers are still held, yet player two gets nothing, because pad A is
            // already taken.
            Assert.Null(two.InputDevice);
            padA.GetControl(InputControlType.LeftBumper).SetValue(0f);
            padA.GetControl(InputControlType.RightBumper).SetValue(0f);
            padB.GetControl(InputControlType.LeftBumper).SetValue(1f);
            padB.GetControl(InputControlType.RightBumper).SetValue(1f);
            PlayerLoop.RunFrames(80);
            Assert.Same(deviceB, two.InputDevice);
            Assert.Same(deviceA, one.InputDevice);
            // Player one keeps pad A, and the final action has run exactly once after both players
            // hold pads.
            Assert.True(1 == finalAction.runs, string.Join("\n", exceptions));
        }

        [Fact]
        public void KeyBindingsSavedInTheOptionsFileKeepUnassignedSlotsSkipDroppedActionsAndStayWithTheirProfile()
        {
            BuildScene();
            // Two profiles are edited side by side. Regular changes MoveUp, clears MoveDown and
            // sets GoBack's alt combo; system sets GoBack's main combo.
            KeyboardProfile regular = KeyboardProfile.CreateNewKeyboardProfile(KeyboardProfileID.RegularPlayer, true);
            KeyboardProfile system = KeyboardProfile.CreateNewKeyboardProfile(KeyboardProfileID.SystemPlayer, true);
            regular.GetKeyCodeBinding(InputActionID.Menus_MoveUp).mainKeyCodeCombo = new KeyCodeCombo(KeyCode.W);
            // A null main combo is an unassigned slot; the import must keep it unassigned.
            regular.GetKeyCodeBinding(InputActionID.Menus_MoveDown).mainKeyCodeCombo = null;
            regular.GetKeyCodeBinding(InputActionID.Menus_GoBack).altKeyCodeCombo = new KeyCodeCombo(KeyCode.LeftControl, KeyCode.Backspace);
            regular.HasBeenEdited = true;
            system.GetKeyCodeBinding(InputActionID.Menus_GoBack).mainKeyCodeCombo = new KeyCodeCombo(KeyCode.Q);
            system.HasBeenEdited = true;
            // One commit writes both edited profiles.
            Options.CommitOptionsFileToDisk();

            // Next launch, where the first binding's action no longer exists in the regular profile.
            game.keyboardProfiles.Clear();
            regular = KeyboardProfile.CreateNewKeyboardProfile(KeyboardProfileID.RegularPlayer, true);
            system = KeyboardProfile.CreateNewKeyboardProfile(KeyboardProfileID.SystemPlayer, true);
            KeyCodeBinding dropped = regular.GetKeyCodeBinding(InputActionID.Menus_MoveUp);
            // MoveUp's binding is kept in a variable but removed from the new regular profile's
            // dictionary, so the saved W has no binding to land on.
            regular.dictionary_inputActionIDs_keyCodeBindings.Remove((byte)InputActionID.Menus_MoveUp);
            app.fileSystem.LoadFilesFromDiskOrCloud();
            Options.ImportOptionsFromDisk();

            // The removed binding keeps its default UpArrow, not the saved W.
            Assert.Equal(new[] { KeyCode.UpArrow }, dropped.mainKeyCodeCombo.keyCodes);
            // The null saved for MoveDown comes back as null, not as a default.
            Assert.Null(regular.GetKeyCodeBinding(InputActionID.Menus_MoveDown).mainKeyCodeCombo);
            Assert.Equal(new[] { KeyCode.LeftControl, KeyCode.Backspace }, regular.GetKeyCodeBinding(InputActionID.Menus_GoBack).altKeyCodeCombo.keyCodes);
            // Regular GoBack keeps Escape as its main combo; the system profile's Q does not leak
            // into it.
            Assert.Equal(new[] { KeyCode.Escape }, regular.GetKeyCodeBinding(InputActionID.Menus_GoBack).mainKeyCodeCombo.keyCodes);
            Assert.Equal(new[] { KeyCode.Q }, system.GetKeyCodeBinding(InputActionID.Menus_GoBack).mainKeyCodeCombo.keyCodes);
            // System GoBack keeps the default Backspace as its alt combo, not regular's
            // LeftControl+Backspace.
            Assert.Equal(new[] { KeyCode.Backspace }, system.GetKeyCodeBinding(InputActionID.Menus_GoBack).altKeyCodeCombo.keyCodes);
        }

        [Fact]
        public void KeyBindingsMenuListsRemappableKeysBindsAPressedKeyAndResetRestoresTheDefaults()
        {
            BuildScene();
            // The player comes from the database prefab and has its input action list rebuilt
            // before any action is looked up.
            Player player = Object.Instantiate(db.playerPrefab);
            player.RebuildInputActionListAndDictionary();
            player.type = PlayerType.HumanPlayer;
            player.keyboardProfile = KeyboardProfile.CreateNewKeyboardProfile(KeyboardProfileID.RegularPlayer, true);
            // The dev-console toggle is marked not remappable, so it must be left out of the
            // listed bindings.
            player.GetInputAction(InputActionID.ToggleDevConsole).keyCodeCanBeRemapped = false;
            var category = Child<Category_KeyboardProfile_ViewEdit>(game.categoryContainer);
            game.dict_categories.Add(category.ID, category);
            category.player = player;
            game.category_inputForSpecificPlayer.player = player;
            Fill(db.database2.tabGroup_options, 1);
            Fill(db.categoryItemGroup_reset, 1);
            // Each item group gets one template before the category builds its entries.
            foreach (InputAction inputAction in player.inputActions) Fill(inputAction.categoryItemGroup, 1);

            new Action_ActivateCategory(category).ExecuteAction();
            // The actions of the category's items, in menu order.
            List<Action> actions = category.Items.ConvertAll(item => item.Action);
            List<KeyCodeBinding> listed = actions.OfType<Action_KeyboardProfile_PromptUserToPressKeyForKeyCodeBinding>().Select(a => a.keyCodeBinding).ToList();
            Action PromptFor(KeyCodeBinding binding) => actions.OfType<Action_KeyboardProfile_PromptUserToPressKeyForKeyCodeBinding>().First(a => a.keyCodeBinding == binding);
            // The listed bindings equal the profile's bindings in order, minus the dev-console
            // toggle; the final entry is the reset.
            Assert.Equal(player.keyboardProfile.keyCodeBindings.Where(b => b.inputActionID != InputActionID.ToggleDevConsole), listed);
            Assert.IsType<Action_ResetOptionGroup>(actions[actions.Count - 1]);

            // Confirming a binding listens for a key; another entry can't open a second prompt meanwhile.
            KeyCodeBinding chat = player.keyboardProfile.GetKeyCodeBinding(InputActionID.Chat_OpenPanel);
            PromptFor(chat).ExecuteAction();
            PlayerLoop.RunFrames(20);
            Assert.True(db.gameState_listeningForKeyCode.IsOnStack);
            Assert.True(game._alertBox.IsShowingAlertWithID(AlertID.ListeningForKeyCode));
            // A second prompt while listening leaves the state still bound to chat.
            PromptFor(player.keyboardProfile.GetKeyCodeBinding(InputActionID.Menus_MoveDown)).ExecuteAction();
            Assert.Same(chat, db.gameState_listeningForKeyCode.keyCodeBinding);

            // A named key pressed is bound; an arrow key, which this action refuses, is not.
            foreach (KeyCode key in new[] { KeyCode.UpArrow, KeyCode.Y }) db.dict_keyCodes_customKeyCodes.Add(key, Make<CustomKeyCode>(1));
            // The flag is set on the database prefab's action, not on the instantiated player's.
            db.playerPrefab.GetInputAction(InputActionID.Chat_OpenPanel).preventArrowKeysFromBeingAssigned = true;
            Input.PressKey(KeyCode.UpArrow);
            PlayerLoop.RunFrames(2);
            // With the flag set, the up arrow is refused and the state stays on the stack.
            Assert.True(db.gameState_listeningForKeyCode.IsOnStack);
            Input.ReleaseKey(KeyCode.UpArrow);
            Input.PressKey(KeyCode.Y);
            PlayerLoop.RunFrame();
            // Y is bound after one frame, and listening ends.
            Assert.Equal(new[] { KeyCode.Y }, chat.mainKeyCodeCombo.keyCodes);
            Assert.False(db.gameState_listeningForKeyCode.IsOnStack);

            // The reset entry puts the keys back and saves the profile.
            KeyCodeBinding moveUp = player.keyboardProfile.GetKeyCodeBinding(InputActionID.Menus_MoveUp);
            moveUp.mainKeyCodeCombo = new KeyCodeCombo(KeyCode.W);
            moveUp.altKeyCodeCombo = new KeyCodeCombo(KeyCode.I);
            // Both slots of moveUp were changed before the reset. Afterwards, main is UpArrow and
            // alt is W, the profile's defaults.
            actions[actions.Count - 1].ExecuteAction();
            Assert.Equal(new[] { KeyCode.UpArrow }, moveUp.mainKeyCodeCombo.keyCodes);
            Assert.Equal(new[] { KeyCode.W }, moveUp.altKeyCodeCombo.keyCodes);
            Assert.True(player.keyboardProfile.ShouldBeSavedToDisk);
            // The reset marks the profile for saving and writes Options.t2.
            Assert.True(System.IO.File.Exists(Path.Combine(dataPath, "Options.t2")), string.Join("\n", exceptions));

            // A key the options file left unassigned reads so on the right panel when its entry is highlighted.
            KeyCodeBinding controlsPanel = player.keyboardProfile.GetKeyCodeBinding(InputActionID.ToggleControlsPanel);
            // The main slot is left unassigned, as if the options file had cleared it.
            controlsPanel.mainKeyCodeCombo = null;
            // The right panel's pools hold their templates, as in the scene; opening the menu highlights the first entry.
            Fill(game._canvasMenu.modifierUIGroup.divPool_generic, 1);
            Fill(game._canvasMenu.modifierUIGroup.divPool_horizontalLines, 1);
            // Opening the canvas menu highlights the first entry; the 60 frames let the panels
            // settle.
            new Action_ShowCanvasMenuWithCategory(category).ExecuteAction();
            PlayerLoop.RunFrames(60);
            // The highlighted entry is the ToggleControlsPanel prompt, so that binding is listed
            // first.
            Assert.Same(PromptFor(controlsPanel), category.SelectedItem.Action);
            // The title shows the unassigned text in angle brackets, and the description still
            // names F1.
            Assert.Contains("<" + db._GetString("COMMON_Unassigned") + ">", game._canvasMenu.rightPanelTitleText.text);
            Assert.Contains("F1", game._canvasMenu.rightPanelDescriptionText.text);
        }
    }
}
