/*
 * Sets the monster-density cheat to the configured byte value and enables it, always returning
 * true. The label shows the localised name with the density.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_MonsterDensity : DevCommand
	{
		[Header("DevCommand: Monster Density")]
		public byte density;

		public override string Name
		{
			get
			{
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				stringBuilder.Add(languageString_name.LocalisedString).AddColonAndSpace().Add(density);
				return stringBuilder.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			game.cheat_monsterDensity.density = density;
			game.cheat_monsterDensity.isEnabled = true;
			return true;
		}
	}
}
