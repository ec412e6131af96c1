/*
 * Waits up to five unscaled seconds for a server handshake while on the stack. If the device is
 * still online after that, it disconnects, shows a failure alert and removes both itself and the
 * host initialisation state.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class GameState_HandshakingWithServer : GameState
    {
        // ReSharper disable FieldCanBeMadeReadOnly.Global

        [Header("Assigned @ Runtime")]
        public Timer timer = new Timer();

        // ReSharper restore FieldCanBeMadeReadOnly.Global

        public override void OnAddedToStack()
        {
            timer.useUnscaledTime = true;
            timer.SetNewDuration(5.0f);

            enabled = true;
        }

        public override void OnRemovedFromStack()
        {
            // Disabling on removal stops the timeout check once the state leaves the stack.
            enabled = false;
        }

        private void Update()
        {
            bool hasStalled = timer.IsDone;

            // After the timeout, nothing happens while the device is offline, and the check
            // repeats each frame.
            if (hasStalled && device.IsOnline)
            {
                new Action_Disconnect(DisconnectReason.Null).ExecuteAction();
                
                string title = GetString("DisconnectReason_HandshakeUnsuccessful");
                string description = GetString("DisconnectReason_HandshakeUnsuccessful_Sentence");
                
                var alert = new Alert(title, description, alertBox.action_dismissAlert_ok);
                
                alert.ShowAlert();
                
                alertBox.ClearAlertsWithID(AlertID.ConnectingToServer);
                RemoveFromStack();
                db.gameState_initialisingAsNetworkHost.RemoveFromStack();
            }
        }
    }
}
