/*
 * Throws a stun bomb at the weapon's previous nearest creature. When the weapon allows extra
 * projectiles, it throws a second at the previous secondary nearest creature. Each throw gives up
 * without a target, a target body or a projectile. Otherwise it sets the flight time from
 * distance, the velocity toward the target's center point and the target height on the projectile.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class AlterantExtension_StunBomb : AlterantExtension
    {
        [Header("AlterantExtension: Stun Bomb Weapon")]
        public Weapon weapon;
        public Trap trap;

        public AlterantExtension_StunBomb(Weapon newWeapon)
        {
            weapon = newWeapon;
        }

        public override void OnCastOrSwing(Creature targetCreature, SeedFactory sf)
        {
            if (weapon)
            {
                LaunchBomb(0, sf);
                if (weapon.ShouldLaunchExtraProjectiles)
                {
                    // The second bomb is handled on its own and is thrown even when the first
                    // returned early.
                    LaunchBomb(1, sf);
                }
            }
        }

        private void LaunchBomb(byte instance, SeedFactory sf)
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
            Creature targetEnemyCreature = (instance == 0) ? weapon.previousNearestCreature : weapon.previousNearestCreature_secondary;
            if (!targetEnemyCreature)
            {
                return;
            }
            CreatureBody targetEnemyCreatureBody = targetEnemyCreature.body;
            if (!targetEnemyCreatureBody)
            {
                return;
            }

            Projectile newProjectile = Projectile.CreateProjectile(weapon, trap, db.projectile_stunBomb, sf);
            if (!newProjectile)
            {
                return;
            }

            // Bomb will be thrown higher if enemy is higher.
            Vector3 startingPosition = newProjectile.transform.position;
            newProjectile.spawnPosition = startingPosition;
            newProjectile.targetCreature = targetEnemyCreature;
            Vector3 endePosition = targetEnemyCreatureBody.centerPoint.position;

            // Example: 4 units at 0.2 per block gives 0.8 + 0.5 = 1.3. A slow projectile makes it
            // 1.95, and as the second bomb it becomes 2.4375. One unit gives 0.7, which the
            // minimum below raises to 1.0.
            float duration = Vector2.Distance(startingPosition, endePosition) * newProjectile.profile.durationPerDistanceBlock + 0.50f;
            if (newProjectile.ProjectileStruct.speed == ProjectileSpeed.Slow)
            {
                duration *= 1.5f; // Extra time given for slow projectiles.
            }
            if (instance == 1)
            {
                duration *= 1.25f; // Give the second bomb extra time to arrive.
            }

            float minimumDuration = 1.0f;
            if (duration < minimumDuration)
            {
                duration = minimumDuration;
            }

            // Set timer duration.
            newProjectile.timer.SetNewDuration(duration);

            Vector2 velocity = Game.GetDesiredVelocity(startingPosition, endePosition, duration);
            newProjectile.thisRigidbody.velocity = velocity;
            // The target's y at launch is stored on the projectile.
            newProjectile.stunBomb_targetYPosition = endePosition.y;

            if (weaponCreature)
            {
                // This is reached only once a bomb was created and aimed.
                weaponCreature.launchedProjectileThisFrame = true;
            }
        }
    }
}
