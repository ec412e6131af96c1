/*
 * Phase two of submission: builds the manual feedback from the window and hands it to the device's
 * feedback submitter.
 */
namespace Tallowmere2
{
    public class Action_FeedbackWindow_Submit_Phase2 : Action
    {
        public Action_FeedbackWindow_Submit_Phase2() { }
        public override void ExecuteAction()
        {
            GameClientFeedback feedback = game.feedbackWindow.BuildManualFeedback();
            device.feedbackSubmitter.BeginSubmittingFeedback(feedback);
        }
    }
}
