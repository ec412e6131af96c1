namespace Tallowmere2
{
    /// <summary>
    /// Pauses an offline romp after a player's controller disconnects, and asks for the input
    /// devices to be reassigned. The input device assigner removes this state once it is done;
    /// if the assigner is cancelled, this state is current again and asks again.
    /// </summary>
    public class GameState_PausingDueToDisconnectedController : GameState
    {
        public override bool PauseGameIfPlayingOffline => true;

        public override void _OnBecameCurrentState()
        {
            if (alertBox.ContainsAlertWithID(AlertID.ControllerDisconnected)) return;

            var action = new Action_ShowInputDeviceAssigner(game.TotalHumanPlayers, InputDeviceAssignerIntention.ReassignDevicesMidRomp, null);
            // The action clears this alert once the assigner has begun.
            new Alert(GetString("Controller_ControllerDisconnected"), action.Description, action) { id = AlertID.ControllerDisconnected }.ShowAlert();
        }

        public override void OnRemovedFromStack()
        {
            alertBox.ClearAlertsWithID(AlertID.ControllerDisconnected);
        }
    }
}
