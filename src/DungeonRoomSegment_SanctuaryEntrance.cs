/*
 * Extends the room westward with walls left of leftmostSpawnableVector: offsets (-1, 0) and (-2,
 * 0), a column at x -2 rising to y 3, and a row at y 3 running from x -3 to -6. It then moves the
 * room's spawn point and west corridor onto that y 3 row. Finally it places a Hydra cultist NPC
 * there and gives it a set conversation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomSegment_SanctuaryEntrance : DungeonRoomSegment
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
                // Assigning a member of the foreach variable compiles only because
                // DungeonRoomObjectStruct is a reference type, so this edits the objects inside
                // blob.objectStructs. Both the spawn point and the west corridor go to offset (-5,
                // 3), on the wall row at y 3.
                if (objectStruct.id == DungeonRoomObjectID.SpawnPoint)
                {
                    objectStruct.spawnVector = leftmostSpawnableVector.Plus(-5, 3);
                }
                else if (objectStruct.id == DungeonRoomObjectID.CorridorWest)
                {
                    objectStruct.spawnVector = leftmostSpawnableVector.Plus(-5, 3);
                }
            }

            // Hydra Cultist
            CreatureStruct cs = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_HydraCultist).CreateNpcCreatureStruct(leftmostSpawnableVector.Plus(-3, 3), false, gameStruct);
            // The cultist spawns at offset (-3, 3), on the same y 3 row, facing right because
            // isFacingLeft is false.
            cs.conversationID = ConversationID.Sewers_Cultist_RoomSegment1;
            blob.creatureStructs.Add(cs);
        }
    }
}
