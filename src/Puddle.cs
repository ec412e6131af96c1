/*
 * Spawns a blood-puddle decal at a point when the blood option is on, and caps how many puddles
 * can stack on the same spot.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Puddle : TallowBehaviour
    {
        [Header("Puddle")]
        public PuddleProfile profile;

        private const int MaximumOverlappingPuddles = 4;

        public static void CreateBloodPuddleAtPositionIfNeeded(Vector2 position)
        {
            Game game = Game.Global;

            if (!game.option_blood.IsEnabled)
                return;

            Database db = Database.Global;
            // Counts the colliders under the point within the given layer mask, writing into the
            // game's shared buffer instead of allocating.
            int numberOfOverlappingPuddles = Physics2D.OverlapPointNonAlloc(position, game.nonAllocColliders, 8192);

            // Three or fewer overlaps add a decal; four or more add none.
            if (numberOfOverlappingPuddles < MaximumOverlappingPuddles)
                db.decalGroup_bloodPuddles.CreateDecal(null, position, 0, 1);
        }
    }
}
