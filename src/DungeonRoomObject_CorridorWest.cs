/*
 * West-facing counterpart of the east corridor: walls at x−1 to x−3 from the spawn vector, a block
 * needed to the west, players spawned one unit lower and a go-back warning.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomObject_CorridorWest : DungeonRoomObject_Corridor
	{
		public override string Name { get { return GetString("DungeonRoomObject_CorridorWest"); } }
		public override Vector2[] ExtraWallVectors { get { return new Vector2[] { spawnVector.PlusX(-1), spawnVector.PlusX(-2), spawnVector.PlusX(-3) }; } }
		public override bool MustHaveBlockOnWestSide { get { return true; } }
		public override Vector2 WorldPositionForPlayerSpawning { get { return ((Vector2)transform.position).Plus(0, -1); } }
		protected override MiniWarningType MiniWarningType { get { return MiniWarningType.PlayerWantsToGoBack; } }

	}
}
