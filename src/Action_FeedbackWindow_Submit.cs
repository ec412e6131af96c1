/*
 * Validates feedback and then starts the two-phase submission. It stops with an alert if there is
 * no internet. It also stops, with an alert sound and a simple alert, if the text is blank, or if
 * a bug report lacks permission to send debug data. When all checks pass, it shows a phase-1 alert
 * whose action is Action_FeedbackWindow_Submit_Phase2, tags that alert with an ID and plays the
 * charge-up sound.
 */
namespace Tallowmere2
{
    public class Action_FeedbackWindow_Submit : Action
    {
        public override void ExecuteAction()
        {
            //Make sure we have internet services...
            if (!device.HasInternet)
            {
                Alert.ShowSimpleAlert_InternetRequired();
                return;
            }

            //Validate...
            FeedbackWindow feedbackWindow = game.feedbackWindow;
            // The input is trimmed first, so whitespace-only text such as "   " counts as empty.
            if (!Has.Length(feedbackWindow.inputPrompt.RealtimeInput.Trim()))
            {
                string alertHeading = GetString("Feedback_TextRequired");
                string alertDescription = feedbackWindow.GetTextRequiredDescription();

                feedbackWindow.genericAlertSound.PlaySoundEffect();
                Alert.ShowSimpleAlert(alertHeading, alertDescription);
                return;
            }
            // Only bug reports need debug-data consent; other feedback skips this check.
            if (feedbackWindow.FeedbackIsBugReport && !feedbackWindow.OkayToSendDebugData)
            {
                string alertHeading = GetString("Feedback_DebugDataRequired");
                string alertDescription = GetString("Feedback_DebugDataRequired_Description");

                feedbackWindow.genericAlertSound.PlaySoundEffect();
                Alert.ShowSimpleAlert(alertHeading, alertDescription);
                return;
            }

            //Attempt to submit...
            feedbackWindow.GetAlertBoxStrings_Phase1(out string alertHeading1, out string alertDescription1);
            Alert alert = new Alert(alertHeading1, alertDescription1, new Action_FeedbackWindow_Submit_Phase2(), 0.75f);
            // Tagged with an ID so this alert can be identified by it later.
            alert.id = AlertID.SubmittingGameClientFeedback;
            alert.ShowAlert();

            //Play sound...
            alertBox.saveGameChargeupSound.PlaySoundEffect();
        }
    }
}
