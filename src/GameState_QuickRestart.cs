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

        public void StartNewGame()
        {
            game.gameSetup.EnterDungeonAsNewGame(gameSetupMode, totalHumanPlayers, quickRestart: true);
        }
    }
}
