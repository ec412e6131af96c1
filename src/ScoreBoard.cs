/*
 * A plain class that records which game mode a scoreboard belongs to.
 */
namespace Tallowmere2
{
    public class ScoreBoard : TallowClass
    {
        public GameMode gameMode;
    }
}
