/*
 * Disconnects from the current online game. It disconnects the client and runs the device's
 * disconnect handling. For an AFK disconnect it then shows an alert that returns to the title
 * screen when closed. Otherwise, if the player is in the dungeon, it pushes the returning-to-title
 * state. Offline, it does nothing.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Action_Disconnect : Action
    {
        DisconnectReason reason;
        public Action_Disconnect(DisconnectReason newReason) { reason = newReason; }

        public override string ConfirmText { get { return GetString("Network_Disconnect"); } }
        public override void ExecuteAction()
        {
            if (device.IsOnline)
            {
                device.currentGameClient.Disconnect();
                device.OnDisconnectedFromServer();

                //Display alert for AFK...
                if (reason == DisconnectReason.INTERNAL_Afk) {
                    // The alert's returnToTitleScreenInsteadOfClosing flag handles the trip back.
                    // The early return keeps the returning-to-title state from also being pushed.
                    new Alert(GetString("COMMON_Disconnected"), GetString("Afk_YouHaveBeenDisconnectedDueToInactivity"), alertBox.action_dismissAlert_ok){returnToTitleScreenInsteadOfClosing = true}.ShowAlert();
                    return;
                }
                if (game.PlayerIsRompingThroughDungeon) //This will force us back to the main menu...
                    db.gameState_returningToTitleScreen.AddToStack();
            }
        }
    }
}
