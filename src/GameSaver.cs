/*
 * Writes a game's state to the file system and reports how it went. SaveGameImmediately first
 * brings the game's net-ID database and version and save-time fields up to date, then wraps the
 * state in a File and hands it to the app's file system. It overwrites any existing file. It then
 * turns the file-system result into a GameSaverOutcome. A success can show a notification, commits
 * the last-used human player infos and marks the session as saved. A failure logs a warning and
 * only shows a player-facing notice in one narrow case.
 */
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public struct GameSaverOutcome
    {
        public GameSaverResult      result;
        public FileSystemOperationResult operationResult;

        public GameSaverOutcome( GameSaverResult  newResult,
                                 FileSystemOperationResult newOperationResult )
        {
            this.result = newResult;
            this.operationResult = newOperationResult;
        }
    }

    public class GameSaver
    {
        /// <summary>
        /// Saves synchronously and returns both results. Of the flags, only showGameSavedMessage is
        /// read in this method.
        /// </summary>
        public static GameSaverOutcome SaveGameImmediately( GameStruct gameStruct,
                                                            bool       takeScreenshot,
                                                            bool       showGameSavedMessage )
        {
            var  result = GameSaverResult.Null;
            var  db     = gameStruct.netIDDatabase;

            // These four steps run before the File is built so that the saved snapshot holds
            // current behaviour values, a compacted database, the current struct version and this
            // save's time.
            db.UpdateStructsWithBehaviourValues( false );
            db.Vacuum();
            gameStruct.ApplyGameStructVersion();
            gameStruct.SetCurrentTimeAsSaveTime();

            var  newFile = new File( gameStruct );
            bool overwriteIfExists = true;
            var  fileSystemOperationResult = default(FileSystemOperationResult);

            // The result comes back through the out parameter; the success branch is chosen by
            // comparing it with Success alone.
            App.Global.fileSystem.AddOrReplaceFile( newFile, overwriteIfExists, out fileSystemOperationResult );

            var game               = Game.Global;
            var GetString          = Database.Global;
            if( fileSystemOperationResult == FileSystemOperationResult.Success )
            {
                result = GameSaverResult.SavedOkay;

                if( showGameSavedMessage )
                {
                    var notificationSystem = game.notificationSystem;
                    NotificationSystem.CreateNotification( notificationSystem.icon_disk,
                                                           GetString._GetString( "COMMON_System" ),
                                                           GetString._GetString( "Notification_GameSaved" ),
                                                           notificationSystem.colorProfile_green,
                                                           5.0f );
                }
                // This account commit and the session flag happen only after a successful write,
                // never after a failed one.
                game.account.SaveAndCommitLastUsedHumanPlayerInfos();
                game.gameHasBeenSavedThisSession = true;
            }
            else
            {
                result = GameSaverResult.ErrorSaving;
                Debug.LogWarning( "WARNING: GameSaver.SaveGameImmediately: Error saving -- GameStruct not saved to disk." );

                // The red notice needs all three conditions: the storage type changed this
                // session, the player is in a dungeon, and the mini pause menu is not on the
                // stack. Any other failure only logs the warning above.
                if( fileSystemOperationResult == FileSystemOperationResult.Error_StorageTypeHasChangedThisSession &&
                    game.PlayerIsRompingThroughDungeon &&
                    !GetString.database2.gameState_usingMiniPauseMenu.IsOnStack )
                {
                    var notificationSystem = game.notificationSystem;
                    var saveUnable = GetString._GetString( "Save_UnableToSave" );
                    var failReason = FileSystemOperationResult_ExtensionMethods.ToSentence( FileSystemOperationResult.Error_StorageTypeHasChangedThisSession );
                    NotificationSystem.CreateNotification( notificationSystem.icon_hazard,
                                                           saveUnable,
                                                           failReason,
                                                           notificationSystem.colorProfile_red,
                                                           5.0f );
                    Debug.LogWarning( "WARNING: GameSaver.SaveGameImmediately: " + saveUnable + " -- " + failReason);
                }
            }
            // result starts as Null, but both branches replace it before this return.
            return new GameSaverOutcome( result, fileSystemOperationResult );
        }
    }
}
