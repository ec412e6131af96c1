/*
 * Opens the feedback window by pushing its game state. Without internet it shows the "internet
 * required" alert instead and stops.
 */
namespace Tallowmere2
{
    public class Action_FeedbackWindow_Show : Action
    {
        public Action_FeedbackWindow_Show() { }
        public override string Title { get { return GetString("Feedback_Feedback"); } }
        public override void ExecuteAction()
        {
            //Make sure we have internet services...
            if (!device.HasInternet)
            {
                Alert.ShowSimpleAlert_InternetRequired();
                return;
            }

            db.gameState_usingFeedbackWindow.AddToStack();
        }
    } 
}
