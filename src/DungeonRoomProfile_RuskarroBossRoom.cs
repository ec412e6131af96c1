/*
 * Builds a boss room the same way as the Hydra boss room profile. It walls a 12-by-5 grid, clears
 * four cells on row 2 and puts corridors at both ends of that row. It then adds torch statues,
 * spike traps on the sides and ceiling, water at (3,0) and a locked chest at (0,0). The corridors
 * are the only structs given master net IDs before the blob is imported at the end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomProfile_RuskarroBossRoom : DungeonRoomProfile
	{

	   protected override void _PopulateStructsWithStuff(GameStruct gameStruct, NetworkedRoomStructBlob blob, DungeonRoomParams roomParams)
	    {
	        var netIDDatabase = gameStruct.netIDDatabase;
	        var wallVectors = blob.roomStruct.wallVectors;
	        var seedFactory = gameStruct.seedFactory_roomCreation;

			// These are the row count 5 and the column count 12, and the loops below use them that
			// way.
			int xMin = 5;
			int xMax = 12;
			
			for(int xx = 0; xx < xMin; xx++)
	        {
	            for(int yy = 0; yy < xMax; yy++)
	            {
	                // The vector is built as (inner index, outer index), so cells run from (0,0)
	                // to (11,4) with the inner index as the column.
	                var vec = new Vector2(yy, xx);
	                wallVectors.Add(vec, vec);
	            }
	        }

	        // Clearing columns 3, 4, 7 and 8 of row 2 leaves two open pockets inside the walled
	        // block.
	        wallVectors.Remove(new Vector2(3, 2));
	        wallVectors.Remove(new Vector2(4, 2));
	        wallVectors.Remove(new Vector2(7, 2));
	        wallVectors.Remove(new Vector2(8, 2));

	        int xx2 = 2;

			//
			//	Corridors
			//

	        var corridorStruct_west = new CorridorStruct(DungeonRoomObjectID.CorridorWest, new Vector2(0, xx2));
			corridorStruct_west.AssignNewNetID(netIDDatabase, NetIDType.Master);
	        blob.objectStructs.Add(corridorStruct_west);

	        // xMax - 1 = 11 puts the east corridor on the last column, level with the west
	        // corridor at column 0.
	        var corridorStruct_east = new CorridorStruct(DungeonRoomObjectID.CorridorEast, new Vector2(xMax - 1, xx2));
			corridorStruct_east.AssignNewNetID(netIDDatabase, NetIDType.Master);
	        blob.objectStructs.Add(corridorStruct_east);

			//		 Feast Your Eyes
			//
			var feastYourEyesStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.StatueWithTorch, new Vector2(0.5f,3.5f));
			blob.objectStructs.Add(feastYourEyesStruct);
			var feastYourEyesStruct2 = new DungeonRoomObjectStruct(DungeonRoomObjectID.StatueWithTorch, new Vector2(0.5f + 10,3.5f));
			blob.objectStructs.Add(feastYourEyesStruct2);

			//
			//	TRAPS
			//

			var spikeTrap = db.trapGroup_spikes.trapPrefabs[0];

			//	West & East Trap Walls
			for(int yy = 0; yy < xMin; yy++)
	        {
				// Row xx2 = 2 gets no side traps, so the corridor openings stay clear.
				if(yy == xx2)
					continue;

	            var trapStruct_west = new TrapStruct(spikeTrap, new Vector2(0, yy), TrapPositionID.WestBlock, seedFactory);
	            blob.objectStructs.Add(trapStruct_west);

	            var trapStruct_east = new TrapStruct(spikeTrap, new Vector2(xMax - 1, yy), TrapPositionID.EastBlock, seedFactory);
	            blob.objectStructs.Add(trapStruct_east);
	        }
			// North Wall
			for(int xx = 0; xx < xMax; xx++)
			{
	            // 12 ceiling traps on row 4, at columns 0 through 11.
	            var trapStruct_north = new TrapStruct(spikeTrap, new Vector2(xx, xMin - 1), TrapPositionID.Ceiling, seedFactory);
	            blob.objectStructs.Add(trapStruct_north);
			}

			//
			//	Objects
			//

			//	Water
			var waterStruct2 = new DungeonRoomObjectStruct(DungeonRoomObjectID.Water_3x2, new Vector2(3,0));
			blob.objectStructs.Add(waterStruct2);
			
			//	Chest
	        var treasureStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.TreasureChest_Common_Locked, new Vector2(0f, 0f));
	        blob.objectStructs.Add(treasureStruct);

			netIDDatabase.ImportRoomBlob(blob);
	    }
	}
}
