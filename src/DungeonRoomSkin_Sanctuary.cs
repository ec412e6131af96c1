/*
 * Builds a set of the distinct spawn positions already taken in a room: first from every room
 * object, then from creatures whose prefab is an NPC. ResetDecalIDs separately refills a list of
 * decal IDs from a fixed set of six values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Tallowmere2
{
    public class DungeonRoomSkin_Sanctuary : DungeonRoomSkin
    {
        public override void CreateDecalDoodadStructsForRoomStruct(DungeonRoomStruct roomStruct, SeedFactory seedFactory, List<DungeonRoomObjectStruct> objectStructs, List<CreatureStruct> creatureStructs)
        {
            HashSet<float> reservedHAxisValues = new HashSet<float>();

            HashSet<Vector2> wallVectors = new HashSet<Vector2>();
            foreach(DungeonRoomObjectStruct objectStruct in objectStructs)
            {if(wallVectors.Contains(objectStruct.spawnVector) == false)
                {
                    wallVectors.Add(objectStruct.spawnVector);
                }
            }

            foreach(CreatureStruct monsterStruct in creatureStructs)
            {
                // Creatures whose prefab is not an NPC are left out of the position set.
                if(monsterStruct.creaturePrefab.isNPC && wallVectors.Contains(monsterStruct.spawnVector) == false)
                {
                    wallVectors.Add(monsterStruct.spawnVector);
                }
            }
        }

        [Header("Assigned @ Runtime")]
        private List<DecalID> availableDecalIDs = new List<DecalID>();
        private void ResetDecalIDs()
        {
            // Clearing first means repeated calls leave exactly six entries rather than piling up
            // more.
            availableDecalIDs.Clear();

            availableDecalIDs.Add((DecalID)102);
            availableDecalIDs.Add((DecalID)103);
            availableDecalIDs.Add((DecalID)104);
            availableDecalIDs.Add((DecalID)105);
            availableDecalIDs.Add((DecalID)106);
            availableDecalIDs.Add((DecalID)107);
        }
    }
}
