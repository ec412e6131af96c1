/*
 * Stores the chosen modifier count on the forced room modifiers cheat and enables that cheat.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceRoomModifiers : DevCommand
	{
		[Header("Force Room Modifiers")]
		public byte totalModifiers;

		/// <summary>
		/// A count of 3 gives the command text followed by a colon, a space and 3.
		/// </summary>
		public override string Name => New.StringBuilder(GetString("DevCommand_ForceRoomModifiers"))
			.AddColonAndSpace()
			.Add(totalModifiers)
			.ToString();

		public override void _OnExecute()
		{
			game.cheat_forceRoomModifiers.totalModifiers = totalModifiers;
			game.cheat_forceRoomModifiers.isEnabled = true;
		}
	}
}
