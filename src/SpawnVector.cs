/*
 * Converts a spawn vector to a world position by doubling both axes, with the standard variant
 * first moving y down by 0.5. For example, (3, 2) becomes (6, 3), or (6, 4) for decal doodads.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class SpawnVector
    {
        public static Vector2 ToWorldPosition(Vector2 spawnVector)
        {
            return new Vector2(spawnVector.x * 2.0f, (spawnVector.y - 0.5f) * 2.0f);
        }
        public static Vector2 ToWorldPositionForDecalDoodad(Vector2 spawnVector)
        {
            return new Vector2(spawnVector.x * 2.0f, spawnVector.y * 2.0f);
        }
    }
}
