/*
 * Registers itself as its room's spawn point when instantiated, and gives players a spawn position
 * one unit below its own transform.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomObject_SpawnPoint : DungeonRoomObject
    {
        public override string Name => GetString("DungeonRoomObject_SpawnPoint");
        public override bool MustBeGrounded => true;
        public override void OnInstantiated(DungeonRoom room)
        {
            room.spawnPoint = this;
        }
        public override Vector2 WorldPositionForPlayerSpawning => ((Vector2)transform.position).Plus(0, -1);
    }
}
