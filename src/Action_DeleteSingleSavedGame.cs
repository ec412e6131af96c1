/*
 * Deletes one saved game file and then tidies up after it. The steps are: refuse if the storage
 * type changed this session; clear the game's last-loaded reference when it points at this file;
 * delete the file; clear alerts tagged DeleteSingleSavedGame; log the action; show a five-second
 * notification; rebuild the load category and force navigation back to it.
 */
namespace Tallowmere2
{
    public class Action_DeleteSingleSavedGame : Action
    {
        File savedGameFile;
        public Action_DeleteSingleSavedGame(File newFile) { savedGameFile = newFile; }
        public override string ConfirmText { get { return GetString("COMMON_Delete"); } }
        public override void ExecuteAction()
        {
            //Make sure we can save...
            if (platform.StorageTypeHasChangedThisSession)
            {
                AlertBox.ShowAlert_UnableToDelete_StorageTypeHasChangedThisSession();
                return;
            }

            //Delete file...
            if (game.lastSavedGameFileLoaded == savedGameFile)
                game.lastSavedGameFileLoaded = null;
            app.fileSystem.DeleteFile(savedGameFile);
            // Removes any alerts that carry the single-delete ID.
            alertBox.ClearAlertsWithID(AlertID.DeleteSingleSavedGame);
            session.LogAction(SessionActionID.DeletedSavedGameManually);

            //Show notification...
            NotificationSystem notificationSystem = game.notificationSystem;
            NotificationSystem.CreateNotification(notificationSystem.icon_hazard, GetString("COMMON_System"), GetString("Save_SavedGameDeleted"), notificationSystem.colorProfile_default, duration:5f);

            //Rebuild the saved games category...
            Category_Play_Load category_play_load = game.category_play_load;
            // The list is rebuilt before the category is set, so the menu no longer shows the
            // deleted file.
            category_play_load.RebuildCategoryItemsForSavedGames();
            bool forceNavigationToThisCategory = true;
            canvasMenu.SetCategoryAndUpdateAppearance(category_play_load, forceNavigationToThisCategory);
        }
    }
}
