/*
 * When executed, pushes the GameState given at construction onto the stack. Its confirm label is
 * the network refresh string.
 */
namespace Tallowmere2
{
    public class Action_AddGameStateToStack : Action
    {
        GameState gameState;
        public Action_AddGameStateToStack(GameState newGameState) { gameState = newGameState; }

        public override string ConfirmText { get { return GetString("Network_Refresh"); } }
        public override void ExecuteAction()
        {
            gameState.AddToStack();
        }
    }
}
