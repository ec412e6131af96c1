/*
 * Game state with no behaviour beyond the base GameState.
 */
namespace Tallowmere2
{
    public class GameState_JoiningInternetGame : GameState
    {
    }
}
