/*
 * Deletes every saved game file. It first refuses, with an alert, if the storage type has changed
 * this session. Its description adds an orange "cannot be undone" warning.
 */
namespace Tallowmere2
{
    public class Action_DeleteAllSavedGames : Action
    {
        public override string Title { get { return GetString("Save_DeleteSavedGames"); } }
        public override string Description { get { return New.StringBuilder(GetString("Save_DeleteSavedGames_Description")).AddDoubleNewLine().Add(GetString("COMMON_ThisActionCanNotBeUndone").WrapAsOrangeWarning()).ToString(); } }
        public override string ConfirmText { get { return GetString("COMMON_Delete");  } }
        public override void ExecuteAction()
        {
            // Checked before any deletion, so nothing is removed when the check fails.
            if (platform.StorageTypeHasChangedThisSession)
            {
                AlertBox.ShowAlert_UnableToDelete_StorageTypeHasChangedThisSession();
                return;
            }

            game.DeleteAllSavedGameFiles();
        }
    }
}
