/*
 * Abandons a pending rejoin: clears the stored rejoin settings, then dismisses the current alert
 * through a new Action_DismissAlert.
 */
namespace Tallowmere2
{
    public class Action_AbandonReconnect : Action 
    {
        public override string ConfirmText { get { return GetString("COMMON_Abandon"); } }
        public override void ExecuteAction()
        {
            app.localSettings.ClearRejoinGameStuff();
            new Action_DismissAlert().ExecuteAction();
        }
    }
}
