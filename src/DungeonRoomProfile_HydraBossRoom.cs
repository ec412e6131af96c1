/*
 * Lays out a fixed boss arena on a grid 12 columns wide and 5 rows high. It fills every cell with
 * walls, clears four cells on row 2, puts a corridor at each end of that row, and adds two torch
 * statues, spike traps on the sides and ceiling, water and a locked chest. Only the two corridors
 * get master net IDs. netIDDatabase.ImportRoomBlob runs last, once the blob holds every struct
 * added above.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomProfile_HydraBossRoom : DungeonRoomProfile
	{

	   protected override void _PopulateStructsWithStuff(GameStruct gameStruct, NetworkedRoomStructBlob blob, DungeonRoomParams roomParams)
	    {
	        var netIDDatabase = gameStruct.netIDDatabase;
	        var wallVectors = blob.roomStruct.wallVectors;
	        var seedFactory = gameStruct.seedFactory_roomCreation;

			// xMin and xMax serve as the row count (5) and the column count (12) of the grid, not
			// as x bounds.
			int xMin = 5;
			int xMax = 12;
			
			for(int xx = 0; xx < xMin; xx++)
	        {
	            for(int yy = 0; yy < xMax; yy++)
	            {
	                // The outer index counts rows and the inner index counts columns, so vec is
	                // (column, row): 5 × 12 = 60 cells, from (0,0) to (11,4).
	                var vec = new Vector2(yy, xx);
	                wallVectors.Add(vec, vec);
	            }
	        }

	        // These removals open columns 3, 4, 7 and 8 of row 2, the same row used by the
	        // corridors and by the gaps in the side trap walls.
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

	        var corridorStruct_east = new CorridorStruct(DungeonRoomObjectID.CorridorEast, new Vector2(xMax - 1, xx2));
			corridorStruct_east.AssignNewNetID(netIDDatabase, NetIDType.Master);
	        blob.objectStructs.Add(corridorStruct_east);

			//		 Feast Your Eyes
			//
			var feastYourEyesStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.StatueWithTorch, new Vector2(0.5f,3.5f));
			blob.objectStructs.Add(feastYourEyesStruct);
			// 0.5 + 10 = 10.5, which mirrors the first statue at 0.5 about the grid's centre x of
			// 5.5.
			var feastYourEyesStruct2 = new DungeonRoomObjectStruct(DungeonRoomObjectID.StatueWithTorch, new Vector2(0.5f + 10,3.5f));
			blob.objectStructs.Add(feastYourEyesStruct2);

			//
			//	TRAPS
			//

			var spikeTrap = db.trapGroup_spikes.trapPrefabs[0];

			//	West & East Trap Walls
			for(int yy = 0; yy < xMin; yy++)
	        {
				// Row 2 gets no side traps, which leaves the corridor cells open. Rows 0, 1, 3 and
				// 4 each get one trap at column 0 and one at column 11.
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
	            // Runs xMax = 12 times along row xMin - 1 = 4, so the last trap sits at column
	            // 11, the last column of the grid.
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
