/*
 * Rejoins an internet game from a stored heartbeat. It switches game setup to network co-op, flags
 * a session-ID rejoin, copies the heartbeat's password into the join-password string, and then
 * runs Action_JoinInternetGame without a panel background.
 */
namespace Tallowmere2
{
    public class Action_AttemptToRejoinInternetGame : Action
    {
        GameHeartbeat heartbeat;
        public Action_AttemptToRejoinInternetGame(GameHeartbeat newHeartbeat) { heartbeat = newHeartbeat; }

        public override string ConfirmText { get { return GetString("Network_Reconnect"); } }
        public override void ExecuteAction()
        {
            game.gameSetupCanvas.gameSetupMode = GameSetupMode.NetworkCoop;
            // These values are set before the join action is executed, so they are already in
            // place when it runs.
            network.attemptingToRejoinWithSessionID = true;
            bool showPanelBackground = false;
            network.customString_joinGame_password.theString = heartbeat.password;
            new Action_JoinInternetGame(heartbeat, showPanelBackground).ExecuteAction();
        }
    }
}
