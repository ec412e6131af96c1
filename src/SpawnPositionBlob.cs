/*
 * Pairs a spawn position mode with a position; noOverride builds a new value each time it is read,
 * using the NoOverride mode and the zero vector.
 */
using UnityEngine;

namespace Tallowmere2
{
    public struct SpawnPositionBlob
    {
        public SpawnPositionMode        mode;
        public Vector2                  position;

        public SpawnPositionBlob(SpawnPositionMode newMode, Vector2 newPosition)
        {
            mode                            = newMode;
            position                        = newPosition;
        }

        public static SpawnPositionBlob noOverride
        {
            get { return new SpawnPositionBlob(SpawnPositionMode.NoOverride, Vector2.zero); }
        }
    }
}
