/*
 * Adds a larger walled area east of rightmostSpawnableVector and stages a scene on it. The scene
 * holds a door, a wisp boss whose fight does not start, two tagged Hydra cultists with a kitten
 * between them, two fences and a yellow key. All positions are offsets from
 * rightmostSpawnableVector, and the four creatures share the y offset yVal. Results go into
 * wallVectors and into the blob's object, creature and gib lists. Locals are reused in order, and
 * the second cultist relies on creaturePrefab still holding the cultist prefab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomSegment_SanctuaryEventRoom : DungeonRoomSegment
    {
        /// <summary>
        /// Walls form four rows: y +1, -1 and -2 at x offsets 1 to 7, and y 0 from -2 to 7, for 31
        /// entries in all.
        /// </summary>
        public override void ManipulateRoomStructSetup(NetworkedRoomStructBlob blob, Dictionary<Vector2, Vector2> wallVectors, Vector2 rightmostSpawnableVector, CorridorStruct eastCorridorStruct, DungeonRoomObjectStruct_Door eastDoorStruct, GameStruct gameStruct, Vector2 leftmostSpawnableVector)
        {
            // Wall Vectors
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  1,  1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  2,  1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  3,  1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  4,  1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  5,  1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  6,  1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  7,  1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2( -2,  0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2( -1,  0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  0,  0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  1,  0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  2,  0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  3,  0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  4,  0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  5,  0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  6,  0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  7,  0));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  1, -1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  2, -1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  3, -1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  4, -1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  5, -1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  6, -1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  7, -1));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  1, -2));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  2, -2));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  3, -2));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  4, -2));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  5, -2));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  6, -2));
            wallVectors.Add(rightmostSpawnableVector + new Vector2(  7, -2));

            // Objects
            eastCorridorStruct.spawnVector.x += 9;
            // The east door, like the corridor on the line above, moves 9 units east, past the
            // walls that end at x offset 7.
            eastDoorStruct.spawnVector.x += 9;
            // Another door is placed at offset (0, 0).
            DungeonRoomObjectStruct_Door doorStruct = new DungeonRoomObjectStruct_Door(rightmostSpawnableVector);
            blob.objectStructs.Add(doorStruct);

            CreaturePrefab creaturePrefab;
            Vector2 spawnVector;
            // This is the shared y offset for the boss and the NPCs, matching the lowest wall row
            // at y -2.
            float yVal = -2;
            bool isFacingLeft;

            // Boss
            creaturePrefab = db.GetCreaturePrefabByID(CreaturePrefabID.Boss_Wisp);
            // The boss sits at offset (5, -2), and the key at the end is placed relative to this
            // vector.
            Vector2 bossSpawnVector = rightmostSpawnableVector.Plus(5, yVal);
            isFacingLeft = true;
            bool isStartingFight = false;
            // The boss is built with the full CreatureStruct constructor instead of
            // CreateNpcCreatureStruct. It gets the dark faction, isStartingFight false, and the
            // room number that enemies last leveled up in, taken from gameStruct.
            CreatureStruct bossCreatureStruct = new CreatureStruct(gameStruct, creaturePrefab, creaturePrefab.CreatureBody, creaturePrefab.characterClass, bossSpawnVector, 
                SpawnVector.ToWorldPosition(bossSpawnVector), uint.MaxValue, null, Vector2.zero, isFacingLeft, 0, 0, 0, gameStruct.roomNumberEnemiesLastLeveledUpIn, 
                isStartingFight, NetID.zero, 0, db.faction_dark, true, CreatureSpawnType.Regular);
            blob.creatureStructs.Add(bossCreatureStruct);

            // NPCs
            creaturePrefab = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_HydraCultist);
            isFacingLeft = false;
            // The first cultist, at x 2.4, faces right toward the kitten at x 3.
            spawnVector = rightmostSpawnableVector + new Vector2(2.4f, yVal);
            CreatureStruct cultistCreatureStruct_1 = creaturePrefab.CreateNpcCreatureStruct(spawnVector, isFacingLeft, gameStruct);
            cultistCreatureStruct_1.tagID = TagID.Cultist01;
            blob.creatureStructs.Add(cultistCreatureStruct_1);

            isFacingLeft = false;
            spawnVector = rightmostSpawnableVector + new Vector2(3, yVal);
            // The kitten prefab is fetched inline without touching creaturePrefab, so
            // creaturePrefab still holds the cultist prefab for the second cultist.
            CreatureStruct kittenCreatureStruct = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_Kitten).CreateNpcCreatureStruct(spawnVector, isFacingLeft, gameStruct);
            blob.creatureStructs.Add(kittenCreatureStruct);

            isFacingLeft = true;
            // The second cultist, at x 3.6, faces left toward the kitten, mirroring the first
            // cultist 0.6 units away on the other side.
            spawnVector = rightmostSpawnableVector + new Vector2(3.6f, yVal);
            CreatureStruct cultistCreatureStruct_2 = creaturePrefab.CreateNpcCreatureStruct(spawnVector, isFacingLeft, gameStruct);
            cultistCreatureStruct_2.tagID = TagID.Cultist02;
            blob.creatureStructs.Add(cultistCreatureStruct_2);

            // Props
            DungeonRoomObjectStruct doOstruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Doodad_Fences_01, rightmostSpawnableVector + new Vector2(1.5f, 0.5f));
            blob.objectStructs.Add(doOstruct);
            doOstruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Doodad_Fences_01, rightmostSpawnableVector + new Vector2(4.5f, 0.5f));
            blob.objectStructs.Add(doOstruct);

            // Keys
            Gib prefab = db.GetGibPrefabByID(GibID.Key_Yellow);
            Transform newParentTransformOrNull = null;
            GibStruct gibStruct = new GibStruct(prefab, true, newParentTransformOrNull);
            // Key offset: the boss's (5, -2) plus (1, 0) gives (6, -2) from
            // rightmostSpawnableVector.
            Vector2 gibSpawnVector = bossSpawnVector + new Vector2(1, 0);
            gibStruct.position = SpawnVector.ToWorldPosition(gibSpawnVector);
            blob.gibStructs.Add(gibStruct);
        }
    }
}
