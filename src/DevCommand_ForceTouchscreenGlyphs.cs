/*
 * Turns on the cheat that forces touchscreen glyphs, and always reports success.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceTouchscreenGlyphs : DevCommand
	{
		public override bool _ExecuteCommand()
		{
			game.cheat_forceTouchscreenGlyphs.isEnabled = true;
			return true;
		}
	}
}
