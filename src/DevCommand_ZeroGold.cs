/*
 * Sets gold to 0 on each active human player's creature, skipping players with none, and refreshes
 * that player's HUD gold display.
 */
namespace Tallowmere2
{
	public class DevCommand_ZeroGold : DevCommand
	{
		public override void _OnExecute()
		{
			foreach (Player player in game.activeHumanPlayers)
			{
				if (player.creature == null)
					continue;
				player.creature.creatureStruct.gold = 0;
				player.hud.SetGold(player.creature, true);
			}
		}
	}
}
