/*
 * Turns on the enemies-stand-still cheat and always reports success.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_EnemiesStandStill : DevCommand
	{
		public override bool _ExecuteCommand()
		{
			game.cheat_enemiesStandStill.isEnabled = true;
			return true;
		}
	}
}
