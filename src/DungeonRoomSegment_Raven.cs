/*
 * Adds a fixed block of walls east of the room's rightmost spawnable tile and stocks it with a
 * door, two fences, a raven and a kitten NPC, and a yellow key. Every position is an offset from
 * rightmostSpawnableVector. The results go into the caller's wallVectors and into the blob's
 * object, creature and gib lists. The key's position is derived from the raven's spawn vector, so
 * the raven and key steps share the spawnVector local and must keep their order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomSegment_Raven : DungeonRoomSegment
    {
        /// <summary>
        /// Walls form three rows relative to rightmostSpawnableVector: y +1 and y -1 at x offsets 1
        /// to 5, and y 0 from -2 to 5, for 18 entries in all.
        /// </summary>
        public override void ManipulateRoomStructSetup(NetworkedRoomStructBlob blob, Dictionary<Vector2, Vector2> wallVectors, Vector2 rightmostSpawnableVector, CorridorStruct eastCorridorStruct, DungeonRoomObjectStruct_Door eastDoorStruct, GameStruct gameStruct, Vector2 leftmostSpawnableVector)
        {
            // Wall Vectors
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  1, 1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  2, 1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  3, 1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  4, 1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  5, 1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2( -2, 0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2( -1, 0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  0, 0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  1, 0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  2, 0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  3, 0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  4, 0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  5, 0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  1,-1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  2,-1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  3,-1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  4,-1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  5,-1));

            // Objects
            eastCorridorStruct.spawnVector.x += 7;
            // The east door, like the east corridor on the line above, moves 7 units east, past
            // the walls that end at x offset 5.
            eastDoorStruct.spawnVector.x += 7;
            // A further door is placed at the rightmost spawnable tile itself, at offset (0, 0).
            DungeonRoomObjectStruct_Door doorStruct = new DungeonRoomObjectStruct_Door(rightmostSpawnableVector);
            blob.objectStructs.Add(doorStruct);

            CreaturePrefab creaturePrefab;
            Vector2 spawnVector;
            bool isFacingLeft;

            // NPCs
            creaturePrefab = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_Raven);
            isFacingLeft = false;
            // The raven stands at offset (3, -1), and this value stays in spawnVector for the key
            // placed at the end.
            spawnVector = rightmostSpawnableVector + new Vector2(3, -1);
            CreatureStruct ravenCreatureStruct = creaturePrefab.CreateNpcCreatureStruct(spawnVector, isFacingLeft, gameStruct);
            blob.creatureStructs.Add(ravenCreatureStruct);

            // Props
            DungeonRoomObjectStruct doOstruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Doodad_Fences_01, rightmostSpawnableVector.Plus(1.5f, 0.5f));
            // The fences sit at half-tile offsets (1.5, 0.5) and (4.5, 0.5).
            blob.objectStructs.Add(doOstruct);
            doOstruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Doodad_Fences_01, rightmostSpawnableVector.Plus(4.5f, 0.5f));
            blob.objectStructs.Add(doOstruct);

            // NPCs
            creaturePrefab = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_Kitten);
            isFacingLeft = true;
            // The kitten uses its own local instead of spawnVector, so the key below is still
            // placed from the raven's position.
            Vector2 kittenSpawnVector = rightmostSpawnableVector + new Vector2(3, 1);
            CreatureStruct kittenCreatureStruct = creaturePrefab.CreateNpcCreatureStruct(kittenSpawnVector, isFacingLeft, gameStruct);
            blob.creatureStructs.Add(kittenCreatureStruct);

            // Keys
            Gib prefab = db.GetGibPrefabByID(GibID.Key_Yellow);
            Transform newParentTransformOrNull = null;
            GibStruct gibStruct = new GibStruct(prefab, true, newParentTransformOrNull);
            // Key offset: the raven's (3, -1) plus (1, 0) gives (4, -1) from
            // rightmostSpawnableVector, which is then converted to a world position.
            Vector2 gibSpawnVector = spawnVector + new Vector2(1, 0);
            gibStruct.position = SpawnVector.ToWorldPosition(gibSpawnVector);
            blob.gibStructs.Add(gibStruct);
        }
    }
}
