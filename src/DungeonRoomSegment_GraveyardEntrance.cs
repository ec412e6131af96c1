/*
 * Room segment whose ManipulateRoomStructSetup override has an empty body, so it adds nothing to
 * the blob and leaves the wall vectors, corridor and door unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomSegment_GraveyardEntrance : DungeonRoomSegment
	{
		public override void ManipulateRoomStructSetup(NetworkedRoomStructBlob blob, Dictionary<Vector2, Vector2> wallVectors, Vector2 rightmostSpawnableVector, CorridorStruct eastCorridorStruct, DungeonRoomObjectStruct_Door eastDoorStruct, GameStruct gameStruct, Vector2 leftmostSpawnableVector)
		{
		}
	}
}
