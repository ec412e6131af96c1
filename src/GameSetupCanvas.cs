/*
 * Holds the current game setup mode and resets the setup canvas by removing its game state from
 * the stack. It can optionally replace the current game struct with an empty one first.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class GameSetupCanvas : TallowBehaviour
    {
        public const float TransitionDuration = 1f;
        
        [Header("Assigned @ Runtime")]
        public GameSetupMode gameSetupMode;
        
        public void OnAppStarted()
        {
            HardResetGameSetupCanvas(false);
        }
        
        public void HardResetGameSetupCanvas(bool resetGameStruct)
        {
            if (resetGameStruct)
            {
                // The old struct's pooled behaviours are returned before the struct is replaced,
                // because the struct can no longer be reached afterwards. The null check covers
                // the case where there is no current struct.
                game.currentGameStruct?.netIDDatabase.ReturnBehavioursToPools(false);
                
                game.currentGameStruct = new GameStruct();
                game.currentGameStruct.OnEmptyGameStructCreated(gameSetupMode);
            }
            
            db.gameState_usingGameSetupCanvas.RemoveFromStack();
        }
    }
}
