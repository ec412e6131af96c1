/*
 * Backs a saved-game entry in the game setup menu. The properties shape the row: it is 110 units
 * tall, shows the saved game, has a Delete... button and a confirm label. ExecuteAction starts
 * loading the file. Loading is refused with an alert once the storage type has changed this
 * session. Otherwise the struct's setup mode is copied onto the setup canvas, the file is recorded
 * as the last one loaded, and the game is told a start was chosen; only then is the file loaded at
 * the chosen speed.
 */
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public class Action_GameSetup_SetGameStructAsCurrentGameStructAndLoadGame : Action
    {
        private File savedGameFile;
        private GameStruct __gameStruct;
        private Action refreshButtonAction;
        private LoadingSpeed loadingSpeed;

        public Action_GameSetup_SetGameStructAsCurrentGameStructAndLoadGame(File newSavedGameFile, GameStruct newGameStruct, LoadingSpeed newLoadingSpeed = LoadingSpeed.Regular)
        {
            savedGameFile = newSavedGameFile;
            __gameStruct = newGameStruct;
            loadingSpeed = newLoadingSpeed;
        }

        public override File SavedGameFile { get => savedGameFile; }

        public override void PrepRightPanelForMode()
        {
            canvasMenu.PrepRightPanelForMode_LoadSavedGame();
        }

        public override float MenuItemHeight { get => 110f; }
        public override bool ShowSavedGame { get => true; }
        public override GameStruct GameStruct { get => __gameStruct; }
        public override bool ShowRefreshButton { get => true; }
        public override string RefreshButtonText { get => New.StringBuilder(GetString("COMMON_Delete")).AddThreeDots().ToString(); }
        public override Action RefreshButtonAction
        {
            get
            {
                // Built on first read and cached, so every later read returns the same delete
                // prompt for this file.
                if (refreshButtonAction == null) refreshButtonAction = new Action_PromptToDeleteSingleSavedGame(savedGameFile);
                return refreshButtonAction;
            }
        }
        public override string Description { get => null; }

        public override string ConfirmText
        {
            get
            {
                // More than one player struct in the saved game switches the label to the
                // device-assigning text. A null struct falls through to the plain load label.
                if (__gameStruct != null && __gameStruct.netIDDatabase.playerStructs.Count > 1)
                    return New.StringBuilder(GetString("InputDeviceAssigner_AssignDevices")).AddThreeDots().ToString();
                return GetString("GameSetup_LoadGame");
            }
        }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile { get => db.glyphProfile_touchscreenPlay; }

        public override void ExecuteAction()
        {
            if (platform.StorageTypeHasChangedThisSession)
            {
                AlertBox.ShowAlert_UnableToStart_StorageTypeHasChangedThisSession();
                return;
            }
            if (__gameStruct != null) game.gameSetupCanvas.gameSetupMode = __gameStruct.gameSetupMode;
            game.lastSavedGameFileLoaded = savedGameFile;
            game.OnPlayerHasChosenToStartGame(true);
            game.LoadSavedGameFromFile(savedGameFile, loadingSpeed);
        }
    }
}
