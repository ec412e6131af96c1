/*
 * Game state that asks for a place at the bottom of the state stack.
 */
namespace Tallowmere2
{
    public class GameState_Disconnected : GameState
    {
        public override bool BelongsOnBottomOfStack => true;
    }
}
