/*
 * Builds a training room by walling a 12-column by 5-row grid, with cells (0,0) to (11,4) keyed as
 * (inner index, outer index). It then places three training dummies on row 0 at x 3, 6 and 9 and a
 * locked chest at (0,0). It creates no corridors and assigns no net IDs before importing the blob.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomProfile_TrainingRoom : DungeonRoomProfile
	{

		protected override void _PopulateStructsWithStuff(GameStruct gameStruct, NetworkedRoomStructBlob blob, DungeonRoomParams roomParams)
		{
			var netIDDatabase = gameStruct.netIDDatabase;
			var wallVectors = blob.roomStruct.wallVectors;

			for(int xx = 0; xx < 5; xx++)
			{
				for(int yy = 0; yy < 12; yy++)
				{
					var vec = new Vector2(yy, xx);
					wallVectors.Add(vec, vec);
				}
			}

			var trainingDummyPrefab = db.GetCreaturePrefabByID(CreaturePrefabID.Enemy_TrainingDummy);
			blob.creatureStructs.Add(trainingDummyPrefab.CreateNpcCreatureStruct(new Vector2(3,0), true, gameStruct));
			blob.creatureStructs.Add(trainingDummyPrefab.CreateNpcCreatureStruct(new Vector2(6,0), true, gameStruct));
			blob.creatureStructs.Add(trainingDummyPrefab.CreateNpcCreatureStruct(new Vector2(9,0), true, gameStruct));

			var treasureStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.TreasureChest_Common_Locked, new Vector2(0, 0));
			blob.objectStructs.Add(treasureStruct);

			netIDDatabase.ImportRoomBlob(blob);
		}
	}
}
