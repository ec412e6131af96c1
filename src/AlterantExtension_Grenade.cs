/*
 * Launches a grenade-style projectile from the weapon's creature when it casts or swings. It aims
 * at the weapon's previous nearest creature or, without one, at a point ahead, and sets the flight
 * time from the distance. A second projectile follows when the weapon allows extra ones. Random
 * aim spread and spin come from the passed SeedFactory.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class AlterantExtension_Grenade : AlterantExtension
    {
        [Header("AlterantExtension: Grenade Weapon")]
        public Weapon weapon;
        public Trap trap;

        private const float MultishotAngle = 20.0f;
        private const float AccuracyRange = 1.0f;
        private const float AngularVelocityRange = 800.0f;

        public AlterantExtension_Grenade(Weapon newWeapon)
        {
            weapon = newWeapon;
        }

        public override void OnCastOrSwing(Creature targetCreature, SeedFactory sf)
        {
            if (!weapon)
            {
                return;
            }
            Creature weaponCreature = weapon.creature;
            if (!weaponCreature)
            {
                return;
            }

            // This is set before the projectile is created, so it stays set even when creation
            // fails and the method returns.
            weaponCreature.launchedProjectileThisFrame = true;

            Projectile projectilePrefab = weapon.ProjectilePrefab;

            Projectile newProjectile = Projectile.CreateProjectile(weapon, trap, projectilePrefab, sf);
            if (!newProjectile)
            {
                return;
            }

            Vector2 projectilePosition = newProjectile.transform.position;
            newProjectile.spawnPosition = projectilePosition;

            Vector2 endPosition;
            float duration;

            // The target passed in is replaced here, and only the weapon's previous nearest
            // creature is used.
            targetCreature = weapon.previousNearestCreature;
            if (targetCreature)
            {
                newProjectile.targetCreature = targetCreature;
                endPosition = targetCreature.body.centerPoint.position;
            }
            else
            {
                // Without a target, the aim point is the spawn point offset through Plus by -6
                // when facing west, else by 6.
                float endPositionOffsetX = weaponCreature.body.IsFacingWest ? -6.0f : 6.0f;
                endPosition = projectilePosition.Plus(endPositionOffsetX);
            }
            endPosition.x += GetRandomAccuracyRange(sf);
            endPosition.y += GetRandomAccuracyRange(sf);

            // Example: 4 units at 0.2 per block gives 0.8, inside the 0.65 to 1.25 clamp, while a
            // raw 0.3 would be raised to 0.65.
            duration = Vector2.Distance(projectilePosition, endPosition) * newProjectile.profile.durationPerDistanceBlock;
            duration = Mathf.Clamp(duration, 0.65f, 1.25f);

            // The 0.30 cut comes after the clamp, so for targets at least 1.5 below the spawn
            // point a 0.65 flight becomes 0.35.
            if (endPosition.y < projectilePosition.y &&
                Mathf.Abs(projectilePosition.y - endPosition.y) >= 1.5f)
            {
                duration -= 0.30f;
            }

            Rigidbody2D projectileRigidbody = newProjectile.thisRigidbody;
            projectileRigidbody.velocity = Game.GetDesiredVelocity(projectilePosition, endPosition, duration);
            projectileRigidbody.angularVelocity = GetRandomAngularVelocity(sf);

            newProjectile.timer.SetNewDuration(duration);

            // The second projectile starts at the first one's spawn position, turned 20 degrees
            // past the first one's z rotation, with no faction and its own random spin. No
            // velocity or timer is set on it here.
            if (weapon.ShouldLaunchExtraProjectiles)
            {
                Vector2 position = projectilePosition;
    			Faction alignment = null;
                float angle = newProjectile.transform.localEulerAngles.z + MultishotAngle;

                newProjectile = Projectile.CreateProjectile(weapon, projectilePrefab, sf, position, angle, alignment);
                if (newProjectile)
                {
                    newProjectile.thisRigidbody.angularVelocity = GetRandomAngularVelocity(sf);
                }
            }
        }

        private float GetRandomAccuracyRange(SeedFactory sf)
        {
            return sf.GetRandomFloat(-AccuracyRange, AccuracyRange);
        }

        private float GetRandomAngularVelocity(SeedFactory sf)
        {
            return sf.GetRandomFloat(-AngularVelocityRange, AngularVelocityRange);
        }
    }
}
