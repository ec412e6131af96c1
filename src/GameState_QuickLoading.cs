namespace Tallowmere2
{
    /// <summary>
    /// Loads the running game's savefile again with quick loading. The room transitioner removes
    /// this state once the room has loaded.
    /// </summary>
    public class GameState_QuickLoading : GameState
    {
        public override void OnAddedToStack()
        {
            File savefile = game.lastSavedGameFileLoaded;
            if (savefile == null)
            {
                RemoveFromStack();
                return;
            }

            // Player creatures go back to the pool so the load can't find stale ones.
            foreach (Player player in game.activeHumanPlayers)
            {
                player.OnQuickLoadStarted();
            }
            game.LoadSavedGameFromFile(savefile, LoadingSpeed.Quick);
        }
    }
}
