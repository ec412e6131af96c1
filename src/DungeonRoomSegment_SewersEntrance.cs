/*
 * Adds the same west-side walls as the sanctuary entrance segment, all relative to
 * leftmostSpawnableVector. These are offsets (-1, 0) and (-2, 0), a column at x -2 from y 1 to 3,
 * and a row at y 3 from x -3 to -6. It then moves the room's spawn point and west corridor objects
 * to offset (-5, 3) and adds no creatures or props.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomSegment_SewersEntrance : DungeonRoomSegment
    {
        public override void ManipulateRoomStructSetup(NetworkedRoomStructBlob blob, Dictionary<Vector2, Vector2> wallVectors, Vector2 rightmostSpawnableVector, CorridorStruct eastCorridorStruct, DungeonRoomObjectStruct_Door eastDoorStruct, GameStruct gameStruct, Vector2 leftmostSpawnableVector)
        {
            // WALLS ////////////////

            wallVectors.Add(leftmostSpawnableVector.Plus(-1, 0));
            wallVectors.Add(leftmostSpawnableVector.Plus(-2, 0));
            wallVectors.Add(leftmostSpawnableVector.Plus(-2, 1));
            wallVectors.Add(leftmostSpawnableVector.Plus(-2, 2));
            wallVectors.Add(leftmostSpawnableVector.Plus(-2, 3));
            wallVectors.Add(leftmostSpawnableVector.Plus(-3, 3));
            wallVectors.Add(leftmostSpawnableVector.Plus(-4, 3));
            wallVectors.Add(leftmostSpawnableVector.Plus(-5, 3));
            wallVectors.Add(leftmostSpawnableVector.Plus(-6, 3));

            // Spawn Vectors
            foreach (DungeonRoomObjectStruct objectStruct in blob.objectStructs)
            {
                // The member assignment on the foreach variable changes the list's objects
                // directly, which C# allows only for a reference type.
                if (objectStruct.id == DungeonRoomObjectID.SpawnPoint)
                {
                    objectStruct.spawnVector = leftmostSpawnableVector.Plus(-5, 3);
                }
                else if (objectStruct.id == DungeonRoomObjectID.CorridorWest)
                {
                    objectStruct.spawnVector = leftmostSpawnableVector.Plus(-5, 3);
                }
            }
        }
    }
}
