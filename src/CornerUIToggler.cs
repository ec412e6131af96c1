/*
 * Shows or hides every active human player's HUD and the room info panel together. They are hidden
 * only when not forced, a player is moving through the dungeon, the menu canvas is visible, the
 * screen is at least 1920 wide and UI scale is at most 110.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CornerUIToggler : TallowBehaviour
	{
		public void ToggleCornerElements( bool forceShow )
		{
			bool show;
			if (!forceShow && game.PlayerIsRompingThroughDungeon && canvasMenu.IsVisibleAtAll && Screen.width >= 1920 && game.option_uiScale.ByteAmount <= 110)
				show = false;
			else
				show = true;

			foreach( Player plr in game.activeHumanPlayers )
			{
				plr.hud.SetActiveAsNeeded( show );
			}

			game.roomInfoPanel.SetActiveAsNeeded( show );
		}
	}
}
