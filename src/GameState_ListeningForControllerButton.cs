/*
 * Rebinds one controller button for one player while an alert prompts them to press it.
 * PrepAndAddToStack stores the player and binding and pushes this state; when it becomes current
 * it enables itself and shows an alert tagged with a fixed ID. Each frame while that alert is
 * showing, Update either assigns the first pressed button to the binding or cancels. Both outcomes
 * close the alert, pop this state and block input.
 */
using Debug = System.Diagnostics.Debug;

using UnityEngine;
using InControl;

namespace Tallowmere2
{
    public class GameState_ListeningForControllerButton : GameState
    {
        [Header("GameState: ListeningForControllerButton")]
        public Player player;

        public ControllerButtonBinding buttonBinding;

        /// <summary>
        /// Both fields must be set before AddToStack, because _OnBecameCurrentState and Update read
        /// them.
        /// </summary>
        public void PrepAndAddToStack(Player newPlayer, ControllerButtonBinding newButtonBinding)
        {
            player = newPlayer;
            buttonBinding = newButtonBinding;
            AddToStack();
        }

        public override void _OnBecameCurrentState()
        {
            // Update only runs while the component is enabled; CloseAlertBox disables it again.
            enabled = true;

            var alert = new Alert(New.StringBuilder(buttonBinding.ActionName).AddColonAndSpace().Add(GetString("Controller_AssignButton")).ToString(), GetString("Controller_AssignButton_Description"), null);
            alert.id = AlertID.ListeningForControllerButton;
            alert.ShowAlert();
        }

        void Update()
        {
            // Polling waits until the alert box reports Showing, so nothing is read before the
            // prompt is up.
            if (alertBox.State == AlertBoxState.Showing)
            {
                // Losing every controller, or this player's device, cancels the same way as
                // Escape.
                if (game.TotalControllersConnected == 0)
                {
                    Escape();
                    return;
                }

                InputDevice device = player.InputDevice;
                if (!device)
                {
                    Escape();
                    return;
                }

                if (KeyCode.Escape.IsDown())
                {
                    Escape();
                    return;
                }

                // The first pressed button wins, and the start button is never accepted.
                foreach (var button in device.buttons)
                {
                    if (button.IsDown && (button.IsStartButton == false))
                    {
                        var oldButtonID = buttonBinding.mainButtonID;
                        buttonBinding.mainButtonID = button.buttonProfile.buttonID;
                        // Only an actual change marks the profile edited and saves options;
                        // pressing the current button just confirms.
                        if (buttonBinding.mainButtonID != oldButtonID)
                        {
                            buttonBinding.controllerProfile.HasBeenEdited = true;
                            Options.CommitOptionsFileToDisk();
                        }
                        canvasMenu.leftPanel.UpdateMenuItemAppearances();
                        canvasMenu.UpdateRightPanelAndButtons();

                        alertBox.confirmSoundProfile.PlaySoundEffect();
                        CloseAlertBox();
                        return;
                    }
                }
            }
        }

        private void Escape()
        {
            alertBox.cancelSoundProfile.PlaySoundEffect();
            CloseAlertBox();
        }

        void CloseAlertBox()
        {
            // Shared by the confirm and cancel paths; disabling first stops further polling.
            enabled = false;
            game.RemoveGameStateFromStack(this);
            alertBox.ClearAlertsWithID(AlertID.ListeningForControllerButton);
            game.inputPreventer.PreventInput();
        }
    }
}
