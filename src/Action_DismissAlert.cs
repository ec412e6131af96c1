/*
 * Dismisses the current alert. The confirm label is the custom button string when it is non-empty,
 * and the localised "OK" otherwise.
 */
namespace Tallowmere2
{
    public class Action_DismissAlert : Action
    {
        private string buttonString;
        /// <summary>
        /// Leaves buttonString null, so ConfirmText uses "OK".
        /// </summary>
        public Action_DismissAlert() {  }
        public Action_DismissAlert(string newButtonString) { buttonString = newButtonString; }

        public override string ConfirmText
        {
            get
            {
                if (Has.Length(buttonString))
                    return buttonString;
                return GetString("COMMON_OK");
            }
        }

        public override void ExecuteAction()
        {
            alertBox.DismissCurrentAlert();
        }
    }
}
