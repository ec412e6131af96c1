/*
 * For each active human player with a creature, zeroes pointsInvested on every skill in the
 * creature's skills dictionary. It then queues that creature's alterants for rebuilding with an
 * empty filter.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class DevCommand_ResetSkills : DevCommand
	{
		public override bool _ExecuteCommand()
		{
			List<Player> activeHumanPlayers = game.activeHumanPlayers;
			foreach (Player player in activeHumanPlayers)
			{
				if (player.creature)
				{
					CreatureStruct creatureStruct = player.creature.creatureStruct;

					// Reset all the points invested
					Dictionary<SkillID, Skill>.Enumerator nums = creatureStruct.skills.GetEnumerator();
					// Only the values' fields change, so the dictionary being enumerated is never
					// modified.
					while (nums.MoveNext())
					{
						nums.Current.Value.pointsInvested = 0;
					}

					// queue all alterant changes.
					creatureStruct.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
				}
			}
			return true;
		}
	}
}
