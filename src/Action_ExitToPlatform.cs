/*
 * Leaves the app by pushing the fading-out-to-exit state. The confirm label is the custom text
 * when non-empty, and otherwise the platform's exit string.
 */
namespace Tallowmere2
{
    public class Action_ExitToPlatform : Action
    {
        string customConfirmText;

        public Action_ExitToPlatform(string newCustomConfirmText) { customConfirmText = newCustomConfirmText; }

        public override string Title { get { return platform.ExitToPlatformString; } }
        public override string ConfirmText { get { if (!Has.Length(customConfirmText)) return Title; return customConfirmText; } }
        public override void ExecuteAction()
        {
            db.gameState_fadingOutToExitApp.AddToStack();
        }
    }
}
