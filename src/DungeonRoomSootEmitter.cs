/*
 * Each frame, asks its assigned room's skin, if it has one, to emit soot, but only while time is
 * running and the player is in the dungeon.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomSootEmitter : TallowBehaviour
    {
        [Header("Dungeon Room Soot Emitter")]
        public DungeonRoom room;


        private void Update()
        {
            if(Time.timeScale > 0 && game.PlayerIsRompingThroughDungeon)
            {
                room.skin?.EmitSootParticlesIfNeeded();
            }
        }
    }
}
