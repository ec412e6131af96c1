/*
 * Deletes the account's high scores. It first refuses, with an alert, if the storage type has
 * changed this session. Its description adds an orange "cannot be undone" warning.
 */
namespace Tallowmere2
{
    public class Action_DeleteHighScores : Action
    {
        public override string Title { get { return GetString("HighScore_DeleteHighScores"); } }
        public override string Description { get { return New.StringBuilder(GetString("HighScore_DeleteHighScores_Description")).AddDoubleNewLine().Add(GetString("COMMON_ThisActionCanNotBeUndone").WrapAsOrangeWarning()).ToString(); } }
        public override string ConfirmText { get { return GetString("COMMON_Delete"); } }
        public override void ExecuteAction()
        {
            // Checked before any deletion, so nothing is removed when the check fails.
            if (platform.StorageTypeHasChangedThisSession)
            {
                AlertBox.ShowAlert_UnableToDelete_StorageTypeHasChangedThisSession();
                return;
            }

            game.account.DeleteHighScores();
        }
    }
}
