/*
 * Levels up each active human player's creature once against the current game struct, discarding
 * the call's out value.
 */
namespace Tallowmere2
{
	public class DevCommand_LevelUp : DevCommand
	{
		public override void _OnExecute()
		{
			foreach (Player player in game.activeHumanPlayers)
			{
				if (player.creature)
				{
					CreatureStruct creatureStruct = player.creature.creatureStruct;
					creatureStruct.LevelUp(
						game.currentGameStruct,
						out _
					);
				}
			}
		}
	}
}
