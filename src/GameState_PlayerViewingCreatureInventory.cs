namespace Tallowmere2
{
    /// <summary>
    /// On the stack while a player looks through their creature's inventory in the canvas menu;
    /// the menu removes it when it has slid away.
    /// </summary>
    public class GameState_PlayerViewingCreatureInventory : GameState
    {
        /// <summary>
        /// The inventory closes when the player viewing it dies.
        /// </summary>
        public void OnHumanPlayerDied(Player player)
        {
            if (IsOnStack && canvasMenu.CurrentPlayer == player)
            {
                if (db2.gameState_usingContextMenu.IsOnStack)
                {
                    game.contextMenu.HideContextMenu();
                }
                canvasMenu.SlideDown(true);
            }
        }
    }
}
