namespace Tallowmere2
{
    /// <summary>
    /// The state of regular play in a dungeon room; a room adds it once it is ready.
    /// </summary>
    public class GameState_RompingThroughDungeon : GameState
    {
        public override void OnAddedToStack()
        {
            // Entering the dungeon ends the title screen, if it is still on the stack.
            db.gameState_showingTitleScreen.RemoveFromStackIfNeeded();
        }
    }
}
