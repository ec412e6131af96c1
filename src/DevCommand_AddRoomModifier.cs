/*
 * Registers the chosen room modifier with the forced room modifiers cheat and enables that cheat.
 * It then adds the modifier, with freshly rolled custom data, to the current dungeon room struct
 * and refreshes the room info panel.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_AddRoomModifier : DevCommand
	{
		[Header("DevCommand_AddRoomModifier")]
		public RoomModifierID roomModifierID;

		/// <summary>
		/// Looked up from the database by ID on every access.
		/// </summary>
		private RoomModifier RoomModifier => db.GetRoomModifier(roomModifierID);

		public override string Name => New.StringBuilder(GetString("DevCommand_AddRoomModifier"))
			.AddColonAndSpace()
			.Add(RoomModifier.Name)
			.ToString();

		public override void _OnExecute()
		{
			// Fetched once so that the cheat and the current room receive the same instance.
			RoomModifier rm = RoomModifier;
			game.cheat_forceRoomModifiers.AddRoomModifier(rm);
			game.cheat_forceRoomModifiers.isEnabled = true;

			DungeonRoomStruct dungeonRoomStruct = game.currentGameStruct.CurrentDungeonRoomStruct;
			dungeonRoomStruct.AddRoomModifierAndRollCustomData(rm, game.seedFactory_generic);
			
			// The panel is refreshed after the modifier is added, so the panel includes it.
			game.roomInfoPanel.SetForRoomStruct(dungeonRoomStruct);
		}
	}
}
