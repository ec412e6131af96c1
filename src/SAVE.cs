/*
 * Saves right away and reports the outcome in an alert tagged SavingCharacters with the dismiss-OK
 * button. With cheats active no save is attempted and an error shows. Otherwise GameSaver saves
 * the current game struct, and the result picks one of three messages: success text with a
 * checkmark, a storage-type-changed message, or a generic error. The caller's flag is copied into
 * the alert's returnToTitleScreenInsteadOfClosing.
 */
using System;

namespace Tallowmere2
{
    public static class SAVE
    {
        public static void GAME(bool returnToTitleScreenInsteadOfClosing)
        {
            string title;
            string message;
            bool saveWasSuccessful = false;
            Game gameRef = Game.Global;
            Database dbRef = Database.Global;
            if (gameRef.CheatsAreActive)
            {
                title = dbRef._GetString("Save_ErrorSaving");
                message = dbRef._GetString("Save_CantSaveBecauseCheatsAreEnabled");
            }
            else
            {
                GameSaverOutcome outcome = GameSaver.SaveGameImmediately(gameRef.currentGameStruct, false, false);
                if (outcome.result == GameSaverResult.SavedOkay)
                {
                    title = dbRef._GetString("COMMON_Save");
                    message = dbRef._GetString("Save_GameSavedSuccessfully");
                    saveWasSuccessful = true;
                }
                else
                {
                    // Only a storage-type change gets its own text, built from the operation
                    // result's sentence; every other failure gets the generic error text.
                    if (outcome.operationResult == FileSystemOperationResult.Error_StorageTypeHasChangedThisSession)
                    {
                        title = dbRef._GetString("Save_UnableToSave").ToTitleCase();
                        message = outcome.operationResult.ToSentence();
                    }
                    else
                    {
                        title = dbRef._GetString("Save_ErrorSaving");
                        message = dbRef._GetString("Save_ErrorSavingGame_Sentence");
                    }
                }
            }
            // The checkmark is visible only when the save reported SavedOkay; the cheat and
            // failure alerts hide it.
            new Alert(title, message, gameRef._alertBox.action_dismissAlert_ok) { checkmarkPosition = (saveWasSuccessful ? CheckmarkPosition.Visible_Default : CheckmarkPosition.Hidden), id = AlertID.SavingCharacters, returnToTitleScreenInsteadOfClosing = returnToTitleScreenInsteadOfClosing }.ShowAlert();
        }
    }

    public class Action_SaveGameFromMiniPauseMenu_Phase2 : Action
    {
        public override void ExecuteAction()
        {
            SAVE.GAME(false);
        }
    }
}
