/*
 * Turns on the force-elites cheat and always reports success.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceElites : DevCommand
	{
		public override bool _ExecuteCommand()
		{
			game.cheat_forceElites.isEnabled = true;
			return true;
		}
	}
}
