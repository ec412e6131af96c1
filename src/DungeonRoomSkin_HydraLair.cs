/*
 * Decorates a room with hydra lair decals on its walls. It first collects the spawn vectors of
 * every object and every NPC creature, so no decal lands on those tiles. It then makes two random
 * passes over roomStruct.wallVectors. One pass adds a blue decal on at most one wall per x column,
 * and the other hangs up to four snow clumps below walls with no wall one unit lower in y. All
 * randomness comes from the passed SeedFactory, and every decal gets the room's tilt angle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomSkin_HydraLair : DungeonRoomSkin
    {
        [Header("Assigned @ Runtime")]
        private List<DecalID> availableDecalIDs = new List<DecalID>();

        public override void CreateDecalDoodadStructsForRoomStruct(DungeonRoomStruct roomStruct, SeedFactory sf, List<DungeonRoomObjectStruct> objectStructs, List<CreatureStruct> creatureStructs)
        {
            // Records the x columns that already received a blue decal.
            HashSet<float> wallXValsUsed = new HashSet<float>();
            var vectorsUsed = new HashSet<Vector2>();

            // POPULATE VECTORS USED //

            foreach(var objectStruct in objectStructs)
            {
                if (!vectorsUsed.Contains(objectStruct.spawnVector))
                {
                    vectorsUsed.Add(objectStruct.spawnVector);
                }
            }
            
            foreach (var creatureStruct in creatureStructs)
            {
                // Non-NPC creatures are not recorded, so decals can still land on their spawn
                // tiles.
                if (creatureStruct.creaturePrefab.isNPC && !vectorsUsed.Contains(creatureStruct.spawnVector))
                {
                    vectorsUsed.Add(creatureStruct.spawnVector);
                }
            }

            // Create the decal..

            float tiltAngle = roomStruct.TiltedAngle;

            // Blue stuff
            foreach (var wallPair in roomStruct.wallVectors)
            {
                var wallVector = wallPair.Value;

                // Check if we can make one on the wall plane..

                if (!vectorsUsed.Contains(wallVector) &&
                    !wallXValsUsed.Contains(wallVector.x) &&
                    sf.LuckyRoll(8))
                {
                    // A column is marked only after a roll succeeds, so after a failed roll, later
                    // walls in the same column stay eligible.
                    wallXValsUsed.Add(wallVector.x);
                    Vector2 worldPosition = SpawnVector.ToWorldPositionForDecalDoodad(wallVector);
                    DecalStruct decalStruct = new DecalStruct(DecalID.HydraLair_BlueStuff7_1, worldPosition, tiltAngle);
                    roomStruct.AddDecalStruct(decalStruct);
                }
            }

            // Snow clumps

            float tolerance = 2f;
            // With tolerance 2 the offsets are ±0.7, ±0.5, ±0.3, ±0.1 and 0. Only the sign of the
            // chosen offset is used below.
            float[] xValOffsetsToTry = new float[] {
                -tolerance * 0.35f,
                -tolerance * 0.25f,
                -tolerance * 0.15f,
                -tolerance * 0.05f,
                0,
                 tolerance * 0.35f,
                 tolerance * 0.25f,
                 tolerance * 0.15f,
                 tolerance * 0.05f,
            };

            foreach (var wallPair in roomStruct.wallVectors)
            {
                var wallVector = wallPair.Value;

                if (vectorsUsed.Contains(wallVector)) { continue; }

                // This is the tile one unit lower in y, and clumps are placed only where that
                // position is not a wall key.
                Vector2 secondHighest = new Vector2(wallVector.x, wallVector.y - 1);

                if (!roomStruct.wallVectors.ContainsKey(secondHighest) && sf.LuckyRoll(28))
                {
                    // Refilling the six IDs and removing each pick means no ID repeats within one
                    // group.
                    ResetDecalIDs();

                    var xValOffsetFirst = xValOffsetsToTry[sf.GetRandomInt(0, xValOffsetsToTry.Length)];

                    // The amount is at most 4, below the six IDs, so the draws never empty the
                    // pool.
                    int amount = sf.GetRandomInt(0, 4);

                    for (int i = 0; i < amount; i++)
                    {
                        int index = sf.GetRandomInt(0, availableDecalIDs.Count);
                        DecalID decalID = availableDecalIDs[index];
                        availableDecalIDs.RemoveAt(index);
                        
                        float xValOffsetToUse = 0;
                        // Clump 0 and any later clump past index 2 sit at offset 0, clump 1 at
                        // ±0.3, and clump 2 at ±0.6. The side follows the sign of xValOffsetFirst,
                        // and a pick of 0 counts as negative.
                        if (i == 1)
                        {
                            xValOffsetToUse = (xValOffsetFirst > 0) ? 0.3f : -0.3f;
                        }
                        else if (i == 2)
                        {
                            xValOffsetToUse = (xValOffsetFirst > 0) ? 0.6f : -0.6f;
                        }

                        Vector2 worldPosition = SpawnVector.ToWorldPositionForDecalDoodad(wallVector);
                        worldPosition.x += xValOffsetToUse;
                        // Each clump is lowered by tolerance * 0.5, which is one unit.
                        worldPosition.y -= tolerance * 0.5f;

                        DecalStruct decalStruct = new DecalStruct(decalID, worldPosition, tiltAngle);
                        roomStruct.AddDecalStruct(decalStruct);
                    }
                }
            }
        }

        private void ResetDecalIDs()
        {
            availableDecalIDs.Clear();
            availableDecalIDs.Add(DecalID.HydraLair_SnowClump_1);
            availableDecalIDs.Add(DecalID.HydraLair_SnowClump_2);
            availableDecalIDs.Add(DecalID.HydraLair_SnowClump_3);
            availableDecalIDs.Add(DecalID.HydraLair_SnowClump_4);
            availableDecalIDs.Add(DecalID.HydraLair_SnowClump_5);
            availableDecalIDs.Add(DecalID.HydraLair_SnowClump_6);
        }
    }
}
