/*
 * Room segment that enlarges a room for the Hydra boss, with every position given as an offset
 * from rightmostSpawnableVector. It walls a block 10 columns wide, running from 2 rows above to 3
 * rows below that vector. It then pushes the east corridor and east door out by 11 and adds a left
 * door, the Hydra, three stalactites and a statue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomSegment_HydraBoss : DungeonRoomSegment
	{
		public override void ManipulateRoomStructSetup(NetworkedRoomStructBlob blob, Dictionary<Vector2, Vector2> wallVectors, Vector2 rightmostSpawnableVector, CorridorStruct eastCorridorStruct, DungeonRoomObjectStruct_Door eastDoorStruct, GameStruct gameStruct, Vector2 leftmostSpawnableVector)
		{
			int width = 10;
			int height = 2;
			int minus = -3;

			// These two cells at x offsets -2 and -1 extend the block to the left, and the left
			// door is placed on the -1 cell.
			wallVectors.Add(rightmostSpawnableVector.Plus(-2, 0));
			wallVectors.Add(rightmostSpawnableVector.Plus(-1, 0));

			// xx runs 0 to 9 and yy runs 2 down to -3, which gives 10 × 6 = 60 wall cells.
			for(int xx = 0; xx < width; xx++)
			{
				for(int yy = height; yy >= minus; yy--)
				{
					wallVectors.Add(rightmostSpawnableVector.Plus(xx, yy));
				}
			}

			//	Hydra is... beefy. Therefore, make the room beefy, too.
			int widthPlus1 = width + 1;
			// Moving by width + 1 = 11 takes the corridor and door past the 10-column block. For
			// example, with rightmostSpawnableVector at x 20, the block covers x 20 to 29.
			eastCorridorStruct.spawnVector.x += widthPlus1;
			eastDoorStruct.spawnVector.x += widthPlus1;

			//
			//	Left Door
			//
			var leftDoorStruct = new DungeonRoomObjectStruct_Door(rightmostSpawnableVector.Plus(-1,0));
			blob.objectStructs.Add(leftDoorStruct);
			
			//	Hydra
			var hydraPrefab = db.GetCreaturePrefabByID(CreaturePrefabID.Boss_Hydra);

			// width - 3 = 7, so the Hydra spawns at offset (7,-3), on the block's bottom row
			// toward its east side.
			var pos = rightmostSpawnableVector + new Vector2(width-3, -3);

			var gibIDs = new List<GibID>();
			gibIDs.Add(GibID.Hydra_Head_Blue);

			var deadOrAlive = false;

			var hydraStruct = new CreatureStruct(
				gameStruct,
				hydraPrefab,
				hydraPrefab.CreatureBody,
				hydraPrefab.characterClass,
				pos,
				SpawnVector.ToWorldPosition(pos),
				uint.MaxValue,
				gibIDs,
				Vector2.zero,
				true,
				0,
				0,
				0,
				gameStruct.roomNumberEnemiesLastLeveledUpIn,
				deadOrAlive,
				NetID.zero,
				0,
				db.faction_dark,
				true,
				CreatureSpawnType.Regular
			);

			blob.creatureStructs.Add(hydraStruct);

			//
			//	Stalactite Traps
			//

			// northernmost
			var stal1_Struct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Stalactite, rightmostSpawnableVector + new Vector2(2,  1));
			// The three stalactites sit on row +1 at offsets 2, 4 and 6, two cells apart.
			blob.objectStructs.Add(stal1_Struct);

			// middle
			var stal2_Struct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Stalactite, rightmostSpawnableVector + new Vector2(4,  1));
			blob.objectStructs.Add(stal2_Struct);

			// near hydra
			var stal3_Struct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Stalactite, rightmostSpawnableVector + new Vector2(6,  1));
			blob.objectStructs.Add(stal3_Struct);

			//
			//	Feast your eyes.
			//
			var statueStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.StatueWithGlowstick, rightmostSpawnableVector + new Vector2(4.5f,  -3));
			blob.objectStructs.Add(statueStruct);

		}
	}
}
