/*
 * AI attack-range check for this weapon: true within 1.5 units of the target's last known
 * position, and false when there is no creature.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class EmptyWeapon : Weapon
    {
        public override bool IsCloseEnoughToAttackAsAI(CreatureAI creatureAI, Vector2 lastKnownPositionOfCreatureWeArePursuing)
        {
            if (!creature)
                return false;

            float distance = Vector2.Distance(creatureAI.creature.body.centerPoint.position, lastKnownPositionOfCreatureWeArePursuing);
            return distance <= 1.5f; // This is semi-arbitrary
        }
    }
}
