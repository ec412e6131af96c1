/*
 * Sets the force-room-number cheat to the configured room number and enables it, without moving
 * anyone itself, and always returns true. The label adds the number.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_GoToRoomNumber : DevCommand
	{
		[Header("DevCommand: GoToRoomNumber")]
		public ushort roomNumber;

		public override string Name
		{
			get
			{
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				stringBuilder.Add(languageString_name.LocalisedString).AddColonAndSpace().Add(roomNumber);
				return stringBuilder.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			game.cheat_forceRoomNumber.roomNumber = roomNumber;
			game.cheat_forceRoomNumber.isEnabled = true;
			return true;
		}
	}
}
