/*
 * Offline only: calls LearnOrUpgradeSkill with the configured skill on each active human player's
 * creature. The label is the learn-skill string, a colon and the skill's name from the database.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class DevCommand_LearnSkill : DevCommand
	{
		[UnityEngine.Header("Learn Skill")]
		public SkillID skillID;

		public override string Name
		{
			get
			{
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				stringBuilder.Add(GetString("Skill_LearnSkill")).AddColonAndSpace();

				Skill skill = db.GetSkillByID(skillID);
				stringBuilder.Add(skill.Name);

				return stringBuilder.ToString();
			}
		}

		public override void _OnExecute()
		{
			if (device.IsOffline)
			{
				List<Player> activeHumanPlayers = game.activeHumanPlayers;
				foreach (Player player in activeHumanPlayers)
				{
					// Players without a creature are skipped.
					if (player.creature == null)
						continue;
					player.creature.creatureStruct.LearnOrUpgradeSkill(skillID);
				}
			}
		}
	}
}
