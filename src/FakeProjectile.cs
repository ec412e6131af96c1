/*
 * Drives a cosmetic projectile that grows from zero to full size over a timer and can emit a burst
 * of death particles. InitFakeProjectile points its hit scanner at the owning creature, projectile
 * and stick before activating it, and the behaviour disables itself once scaling finishes.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class FakeProjectile : TallowBehaviour
    {
        [Header("Fake Projectile")]
        public FakeProjectileID fakeProjectileID;
        public Timer timer = new Timer();

        [Header("Fake Projectile ADVANCED - For use with LeafShield")]
        public WorldPositionLerper worldPositionLerper;
        public FakeProjectileProfile profile;
        public ProjectileHitScanner hitScanner;

        public void InitFakeProjectile(Creature parentCreature, Projectile parentProjectile, DynamicStick parentStick)
        {
            hitScanner.parentCreature = parentCreature;
            hitScanner.parentProjectile = parentProjectile;
            hitScanner.parentStick = parentStick;
            SetActiveIfNeeded();
        }

        public void BeginScaling(float newDuration)
        {
            timer.SetNewDuration(newDuration);
            enabled = true;
            // Running Update immediately applies the scale for this frame instead of leaving the
            // old size on screen until the next one.
            Update();
        }

        public void EmitDeathParticles()
        {
            profile.onDeathParticles.EmitAtPosition(profile.onDeathParticlesAmount, (Vector2)transform.position);
        }

        void Update()
        {
            // SmoothStep eases the 0 to 1 progress so growth starts and ends slowly; at 50% done
            // the scale is 0.5, and at 25% it is about 0.16.
            float percentage = Mathf.SmoothStep(0, 1, timer.PercentageDone);
            transform.localScale = new Vector3(percentage, percentage, percentage);

            if (timer.IsDone)
            {
                enabled = false;
            }
        }
    }
}
