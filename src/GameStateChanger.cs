using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Swaps one game state for another once a timer has finished and the state to remove is the
    /// current one.
    /// </summary>
    public class GameStateChanger : TallowBehaviour
    {
        [Header("Game State Changer")]
        public GameState gameStateToRemove;
        public GameState gameStateToAdd;

        public Timer timer = new Timer();

        public void ChangeGameStates(GameState stateToRemove, GameState stateToAdd)
        {
            gameStateToRemove = stateToRemove;
            gameStateToAdd = stateToAdd;

            this.EnableBehaviourIfNeeded();
        }

        void LateUpdate()
        {
            // The check repeats every frame while enabled. If the expected state never becomes
            // current, no swap happens and the component stays enabled.
            if (timer.IsDone && game.GameState == gameStateToRemove)
            {
                enabled = false;
                game.RemoveGameStateFromStack(gameStateToRemove);
                game.AddGameStateToStack(gameStateToAdd);
            }
        }
    }
}
