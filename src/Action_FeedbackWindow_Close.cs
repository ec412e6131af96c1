/*
 * Removes the feedback-window game state from the stack when executed.
 */
namespace Tallowmere2
{
    public class Action_FeedbackWindow_Close : Action
    {
        public Action_FeedbackWindow_Close() { }
        public override void ExecuteAction()
        {
            db.gameState_usingFeedbackWindow.RemoveFromStack();
        }
    }
}
