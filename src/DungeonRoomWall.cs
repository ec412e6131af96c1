/*
 * Puts this wall back on its skin's availableWalls list when it is returned to the pool.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomWall : TallowBehaviour
    {
        [Header("Dungeon Room Wall")]
        public DungeonRoomSkin skin;

        public void ReturnToPool()
        {
            skin.availableWalls.Add(this);
        }
    }
}
