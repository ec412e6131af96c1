using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Starts a new game straight after game over, with the same setup and the last used
    /// characters, skipping the home room. The returning-to-title process clears the old game away
    /// behind a black screen and then calls StartNewGame; the room transitioner removes this state
    /// and hides the black screen when the new room is revealed.
    /// </summary>
    public class GameState_QuickRestart : GameState
    {
        [Header("Assigned @ Runtime")]
        public GameSetupMode gameSetupMode;
        public int totalHumanPlayers;

        public override void OnAddedToStack()
        {
            // Read before the old game is cleared away.
            gameSetupMode = game.currentGameStruct.gameSetupMode;
            totalHumanPlayers = game.TotalHumanPlayers;
            db.gameState_returningToTitleScreen.AddToStack();
        }

        /// <summary>
        /// As GameSetup.EnterDungeonAsNewGame, but the game struct is made for a quick restart and
        /// loads quickly, since the screen is already black.
        /// </summary>
        public void StartNewGame()
        {
            game.gameSetupCanvas.gameSetupMode = gameSetupMode;
            game.currentGameStruct = new GameStruct();
            game.currentGameStruct.OnEmptyGameStructCreated(gameSetupMode);
            for (int playerIndex = 0; playerIndex < totalHumanPlayers; playerIndex++)
            {
                Player.InitHumanPlayerAndPlayerStructForBrandNewGameStruct(playerIndex, game.currentGameStruct, totalHumanPlayers);
            }

            bool quickRestart = true;
            game.currentGameStruct.CreateSavedGameFileForNewGame(out File savedGameFile, quickRestart);
            game.lastSavedGameFileLoaded = savedGameFile;
            game.OnPlayerHasChosenToStartGame(true);
            game.LoadSavedGameFromFile(savedGameFile, LoadingSpeed.Quick);
        }
    }
}
