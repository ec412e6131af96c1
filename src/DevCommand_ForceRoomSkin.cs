/*
 * Sets the room skin cheat to the chosen dungeon room skin and enables it; the skin's id is used
 * in the label.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceRoomSkin : DevCommand
	{
		[Header("Force Room Skin")]
		public DungeonRoomSkin roomSkin;

		public override string Name => New.StringBuilder(GetString("DevCommand_ForceRoomSkin"))
			.AddColonAndSpace()
			.Add(roomSkin.id)
			.ToString();

		public override void _OnExecute()
		{
			game.cheat_forceRoomSkin.roomSkin = roomSkin;
			game.cheat_forceRoomSkin.isEnabled = true;
		}
	}
}
