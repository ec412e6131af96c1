namespace Tallowmere2
{
    /// <summary>
    /// Saves the current game at once, with a notification, and leaves the stack. Like the menu
    /// save, it refuses while cheats are active.
    /// </summary>
    public class GameState_QuickSaving : GameState
    {
        public override void OnAddedToStack()
        {
            if (game.CheatsAreActive)
            {
                var notificationSystem = game.notificationSystem;
                NotificationSystem.CreateNotification(notificationSystem.icon_hazard, GetString("Save_ErrorSaving"), GetString("Save_CantSaveBecauseCheatsAreEnabled"), notificationSystem.colorProfile_red, 5f);
            }
            else
            {
                bool takeScreenshot = false;
                bool showGameSavedMessage = true;
                GameSaver.SaveGameImmediately(game.currentGameStruct, takeScreenshot, showGameSavedMessage);
            }
            RemoveFromStack();
        }
    }
}
