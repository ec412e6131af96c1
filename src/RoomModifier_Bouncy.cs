/*
 * Supplies the database's bouncy physics material, or null when the local bullshotMode setting is
 * on, and passes that value to the current dungeon room when the changes are applied.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class RoomModifier_Bouncy : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.Bouncy; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_Bouncy");
			}
		}
		public override PhysicsMaterial2D PhysicsMaterial {
			get {
				if (app.localSettings.bullshotMode)
					return null;
				return db.physicsMaterial_roomModifier_bouncy;
			}
		}

		public override void ApplyChangesToDungeonRoom(DungeonRoomStruct roomStruct)
		{
			game.dungeonRoom.SetPhysicsMaterial(PhysicsMaterial);
		}
	}
}
