/*
 * East-facing corridor that adds the three cells east of its spawn vector as walls, e.g. (10,4)
 * gives (11,4) to (13,4). It needs a block to the east and spawns players one unit lower.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomObject_CorridorEast : DungeonRoomObject_Corridor
	{
		public override string Name { get { return GetString("DungeonRoomObject_CorridorEast"); } }
		public override Vector2[] ExtraWallVectors { get { return new Vector2[] { spawnVector.PlusX(1), spawnVector.PlusX(2), spawnVector.PlusX(3) }; } }
		public override bool MustHaveBlockOnEastSide { get { return true; } }
		public override Vector2 WorldPositionForPlayerSpawning { get { return ((Vector2)transform.position).Plus(0, -1); } }
		protected override MiniWarningType MiniWarningType { get { return MiniWarningType.PlayerWantsToAdvance; } }
	}
}
