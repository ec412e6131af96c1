using UnityEngine;

namespace Tallowmere2
{
    public class FireballWeapon : RangedWeapon
    {
        protected override void _Awake()
        {
            alterantExtension = new AlterantExtension_Fireball(this);
        }

        protected override void PutFakeProjectileOnAppropriatePoint()
        {
            PutFakeProjectileOnFireballSpawnPoint();
        }

        public override bool IsCloseEnoughToAttackAsAI(CreatureAI creatureAI, Vector2 lastKnownPositionOfTarget)
        {
            if (!creature)
                return false;

            float ourY = creature.body.fireballSpawnPoint.position.y;

            // Return true if their Y is equal to/larger than ours, because they're above us.  
            // Or if they aren't a full unit beneath us.
            float theirY = lastKnownPositionOfTarget.y;

            // Targets at or above the fireball spawn height are always in reach. Lower targets
            // count only within 1 unit below.
            if (theirY >= ourY)
                return true;

            bool notOneUnitBelowUs = UnityEngine.Mathf.Abs(theirY - ourY) <= 1;

            return notOneUnitBelowUs;
        }
    }
}
