/*
 * Holds one pending slay request: the creature, the position the blow came from, and the flag
 * passed through to its Slay call.
 */
using UnityEngine;

namespace Tallowmere2
{
    public struct QueuedCreatureSlayerData
    {
        public Creature creature;
        public Vector2 fromPosition;
        public bool forceZaerieExplosionNow;

        public QueuedCreatureSlayerData(Creature newCreature, Vector2 newFromPosition, bool newForceZaerieExplosionNow)
        {
            creature = newCreature;
            fromPosition = newFromPosition;
            forceZaerieExplosionNow = newForceZaerieExplosionNow;
        }
    }
}
