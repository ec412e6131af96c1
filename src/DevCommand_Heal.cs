/*
 * Offline only: heals each active human player's creature by an amount equal to its maximum
 * health. Online, the command does nothing.
 */
namespace Tallowmere2
{
	public class DevCommand_Heal : DevCommand
	{
		public override void _OnExecute()
		{
			if (device.IsOffline)
			{
				foreach (Player player in game.activeHumanPlayers)
				{
					if (player.creature)
					{
						player.creature.creatureStruct.ReceiveHealing(player.creature.creatureStruct.MaxHealth, true, false, HealingType.Default);
					}
				}
			}
		}
	}
}
