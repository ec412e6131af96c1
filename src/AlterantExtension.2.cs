using System.Collections.Generic;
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

            // The target argument is always replaced by the weapon's cached nearest creature; with
            // none, the grenade is lobbed 6 units ahead in the facing direction.
            targetCreature = weapon.previousNearestCreature;
            if (targetCreature)
            {
                newProjectile.targetCreature = targetCreature;
                endPosition = targetCreature.body.centerPoint.position;
            }
            else
            {
                float endPositionOffsetX = weaponCreature.body.IsFacingWest ? -6.0f : 6.0f;
                endPosition = projectilePosition.Plus(endPositionOffsetX);
            }
            // Both axes get up to ±1 unit of random spread, drawn from the seed factory so results
            // follow its seed.
            endPosition.x += GetRandomAccuracyRange(sf);
            endPosition.y += GetRandomAccuracyRange(sf);

            // Flight time grows with distance, then is clamped to 0.65–1.25 s; e.g. 8 blocks at
            // 0.1 s per block gives 0.8 s, and 20 blocks would be capped at 1.25 s.
            duration = Vector2.Distance(projectilePosition, endPosition) * newProjectile.profile.durationPerDistanceBlock;
            duration = Mathf.Clamp(duration, 0.65f, 1.25f);

            // A target at least 1.5 below the spawn point gets a flight 0.30 s shorter, so a
            // downward throw arrives in as little as 0.35 s.
            if (endPosition.y < projectilePosition.y &&
                Mathf.Abs(projectilePosition.y - endPosition.y) >= 1.5f)
            {
                duration -= 0.30f;
            }

            Rigidbody2D projectileRigidbody = newProjectile.thisRigidbody;
            // Velocity is solved from the same duration that drives the timer, so the projectile's
            // timer runs out as it reaches the aimed point.
            projectileRigidbody.velocity = Game.GetDesiredVelocity(projectilePosition, endPosition, duration);
            projectileRigidbody.angularVelocity = GetRandomAngularVelocity(sf);

            newProjectile.timer.SetNewDuration(duration);

            if (weapon.ShouldLaunchExtraProjectiles)
            {
                Vector2 position = projectilePosition;
    			Faction alignment = (Faction)null;
                // The extra shot spawns at the first shot's position, rotated 20 degrees further,
                // and gets only a random spin here.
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

    public class AlterantExtension_KatanaTeleport : AlterantExtension
    {
        [Header("AlterantExtension: KatanaTeleport")]
        public Weapon weapon;

        [Header("Assigned @ Runtime")]
        private bool teleportWestSide = false;

        private const float PositionOffset = 0.55f;
        private const float duration = 0.30f;

        public AlterantExtension_KatanaTeleport(Weapon newWeapon)
        {
            weapon = newWeapon;
        }

        public override void OnCastOrSwing(Creature targetCreature, SeedFactory seedFactory)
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
            CreatureBody weaponCreatureBody = weaponCreature.body;
            if (!weaponCreatureBody)
            {
                return;
            }

            // Should this katana target nearest enemy (player or non-player).

            bool autoTarget, shouldTargetNearestEnemy;
            CreatureAI weaponCreatureAI = weaponCreature.ai;
            // An AI-driven wielder picks the nearest enemy; a wielder without AI picks at random
            // among creatures the hunter mark module marked this frame.
            if (weaponCreatureAI.enabled)
            {
                autoTarget              = false;
                shouldTargetNearestEnemy = true;
            }
            else
            {
                autoTarget              = true;
                shouldTargetNearestEnemy = false;
            }

            // Cache creature position information.

            Vector2 weaponCreaturePosition = weaponCreatureBody.transform.position;
            float weaponCreaturePositionX = weaponCreaturePosition.x;
            Vector2 weaponCreatureCenterPoint = weaponCreatureBody.centerPoint.position;

            // Aquire a target.

            Creature nearestEnemyCreature = null;
            if (shouldTargetNearestEnemy)
            {
                // The first valid enemy is always taken via the null check, so this start value
                // only has to exceed the 5.5 search radius.
                float nearestDistance = 10000.0f; // Initialized at extremely large number.
                bool facingEast = weaponCreatureBody.IsFacingEast;

                Collider2D[] buffer = game.nonAllocColliders;
                // Results fill the game's shared collider buffer, so hits beyond its length are
                // dropped and its contents are valid only until the next query.
                int count = Physics2D.OverlapCircleNonAlloc(weaponCreatureCenterPoint, radius: 5.5f, results: buffer, layerMask: 512);
                for (int index = 0; index < count; index++)
                {
                    CreatureCollider creatureCollider = buffer[index].GetComponent<CreatureCollider>();
                    if (!creatureCollider)
                    {
                        continue;
                    }
                    CreatureBody creatureBody = creatureCollider.creatureBody;
                    if (!creatureBody)
                    {
                        continue;
                    }
                    Creature creature = creatureBody.creature;
                    if (!creature)
                    {
                        continue;
                    }
                    CreatureStruct creatureStruct = creature.creatureStruct;
                    if (creatureStruct == null ||
                        !creatureStruct.IsAlive ||
                        creature == weaponCreature ||
                        creatureStruct.faction != weaponCreature.OpposingFaction)
                    {
                        continue;
                    }
                    // Kittens that are guarding or locked in an area are never teleport targets.
                    if (creatureStruct.isGuardingKitten || creatureStruct.tagID == TagID.LockedAreaKitten)
                    {
                        continue;
                    }

                    float distance = Vector2.Distance(weaponCreatureCenterPoint, creatureBody.centerPoint.position);
                    if (distance < nearestDistance || !nearestEnemyCreature)
                    {
                        nearestEnemyCreature = creature;
                        nearestDistance = distance;
                    }
                }
            }

            // Agent: Do Teleport
            List<Creature> markedCreatures_list = weapon.hunterMarkAoeModule.markedCreatures_currentFrame;
            // The marked list is read in either mode, so it must not be null; with autoTarget and
            // an empty list, reaching here needs a nearest enemy, which autoTarget never sets.
            if (nearestEnemyCreature || markedCreatures_list.Count > 0)
            {
                if (autoTarget)
                {
                    // The upper bound is presumably exclusive, so the index stays within the list.
                    int targetIndex = game.seedFactory_generic.GetRandomInt(0, markedCreatures_list.Count);
                    targetCreature = markedCreatures_list[targetIndex];
                }
                else
                {
                    targetCreature = nearestEnemyCreature;
                }
                if (!targetCreature)
                {
                    return;
                }
                CreatureBody targetCreatureBody = targetCreature.body;
                if (!targetCreatureBody)
                {
                    return;
                }

                // Teleport from position.
                Vector2 fromPosition = weaponCreaturePosition;

                // Teleport to position.
                float toPositionOffsetX;
                Vector2 targetCreatureAimPosition = targetCreature.IsBoss ? targetCreatureBody.centerPoint.position : targetCreatureBody.transform.position; // Targets the center of the boss, not its feet.
                if (autoTarget)
                {
                    if (weaponCreature.player && !targetCreature.IsBoss)
                    {
                        // A player hitting a non-boss alternates sides on each teleport, landing
                        // east first because the flag starts false.
                        toPositionOffsetX = teleportWestSide ? -PositionOffset : PositionOffset;
                        teleportWestSide = !teleportWestSide;
                    }
                    else
                    {
                        // Otherwise the wielder lands on the side it came from.
                        toPositionOffsetX = (weaponCreaturePositionX < targetCreatureAimPosition.x) ? -PositionOffset : PositionOffset;
                    }
                }
                else if (weaponCreatureAI.enabled)
                {
                    if (weaponCreatureAI.teleportBehindPlayerWithKatana)
                    {
                        // Behind the target when that flag is set, in front of it otherwise.
                        toPositionOffsetX = (targetCreatureBody.IsFacingWest) ? PositionOffset : -PositionOffset;
                    }
                    else
                    {
                        toPositionOffsetX = (targetCreatureBody.IsFacingWest) ? -PositionOffset : PositionOffset;
                    }
                }
                else
                {
                    toPositionOffsetX = (weaponCreaturePositionX < targetCreatureAimPosition.x) ? -PositionOffset : PositionOffset;
                }
                float positionY = (targetCreature.IsZaerie) ? -0.333f : 0.0f; // I have no clue why zaerie needs additional position offset.

                // The side offset is doubled, so the wielder lands 1.1 units from the aim point.
                Vector2 toPosition = targetCreatureAimPosition.Plus(toPositionOffsetX * 2.0f, positionY);

                DoKatanaTeleport(weaponCreature, fromPosition, toPosition, targetCreatureAimPosition.x);
            }
        }

        public static void DoKatanaTeleport(Creature creature, Vector2 fromPosition, Vector2 toPosition, float facePositionX)
        {
            // Facing is derived from the landing spot versus the face position. The trail takes
            // this flag; the server takes its inverse, which it reads as facing right.
            bool facingLeft = (facePositionX < toPosition.x);

            // Notify server.
            CreatureStruct creatureStruct = creature.creatureStruct;
            // Only the controlling device reports the teleport, so one message is sent per
            // teleport.
            if (Device.Global.IsOnline && creature.IsControlledByDevice)
            {
                var netStruct = new NetworkStruct_NetID_Vector2_Bool(creatureStruct.netID, toPosition, !facingLeft);
                Network.Global.message_makeCreatureDoKatanaTeleport.SendToServer(netStruct);
            }

            CreatureBody creatureBody = creature.body;
            if (creatureStruct.BelongsToAPlayer)
            {
                creatureBody.spinner.Spin();
            }
            Game.Global.meleeWeaponHitBlockParticles.EmitAtPosition(25, creatureBody.centerPoint.position);
            // Particles are emitted before the move so they appear at the departure point.
            creatureBody.transform.position = toPosition;
            creatureBody.FacePositionXImmediately(facePositionX);
            // Velocity is zeroed so no momentum carries on after the jump.
            creatureBody.thisRigidbody.velocity = Vector2.zero;

            TeleportTrail.CreateTeleportTrail(creatureBody.profile.teleportTrailSprite, toPosition, fromPosition, duration, facingLeft);
            // These fields record the teleport and facing for the rest of this frame.
            creatureBody.katana_teleportedThisFrame = true;
            creatureBody.katana_facePositionX = facePositionX;
        }
    }

    public class AlterantExtension_Lightning : AlterantExtension
    {
        [Header("AlterantExtension: Lightning")]
        public Weapon weapon;
        public Trap trap;

        [Space]
        public ParticleSystem particleSystem_onCast;

        [Header("AlterantExtension: Lightning (ASSIGNED @ RUNTIME)")]
        public CreatureState instantiatedCreatureState;

        public AlterantExtension_Lightning(Weapon newWeapon)
        {
            weapon = newWeapon;
        }

        public AlterantExtension_Lightning(Trap newTrap)
        {
            trap = newTrap;
        }

        public override void OnCastOrSwing(Creature targetCreature, SeedFactory seedFactory)
        {
            Creature forCreature;
            Vector2 startPosition;
            ProjectileSize size;

            if (weapon)
            {
                forCreature = weapon.creature;
                if (!forCreature)
                {
                    return;
                }
                startPosition = forCreature.ProjectileSpawnPosition;
                var struct_ = forCreature.creatureStruct;
                if (struct_ == null)
                {
                    return;
                }
                size = struct_.AlterantTracker.projectileSize;
            }
            else if (trap)
            {
                forCreature = null;
                startPosition = trap.projectileSpawnPoint.position;
                size = trap.trapStruct.AlterantTracker.projectileSize;
            }
            else
            {
                return;
            }

            // Find nearest creature.
            Creature nearestCreature;
            // A given target skips the search; with no target, a trap-cast bolt fires nothing
            // because a search needs a creature.
            if (targetCreature)
            {
                nearestCreature = targetCreature;
            }
            else
            {
                if (!forCreature)
                {
                    return;
                }

                Creature priorityCreature = null;
                bool requireLineOfSight = true;

                nearestCreature = Get.NearestCreature(forCreature, startPosition, forCreature.OpposingFaction, mustBeInFront: false, requireLineOfSight, priorityCreature, excludeKittens: true, CreatureList.Auto);
            }

            // Do lightning!
            if (nearestCreature)
            {
                if (forCreature)
                {
                    // A trap-cast bolt reuses whatever creature state this field last held.
                    instantiatedCreatureState = CreatureState.AffectCreature(db.creatureState_usingAbility_castLightning, forCreature, -1.0f);
                }

                // The seed is 0–255, drawn from the cast's seed factory.
                int seed = seedFactory.GetRandomInt(0, 256);
                LightningBoltGroup.CreateLightningBoltGroup(instantiatedCreatureState, weapon, startPosition, nearestCreature.body.eyePoint, seed, trap, (Creature)null, size);
            }
        }
    }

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
            // Instance 0 aims at the primary cached target and 1 at the secondary; with no target
            // the bomb is not launched.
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

            // Base flight is distance scaled plus 0.5 s, ×1.5 when slow and ×1.25 for the second
            // bomb, floored at 1 s; e.g. 0.5+0.5 → ×1.25 = 1.25 s.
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
            // The target's height is stored on the projectile after launch.
            newProjectile.stunBomb_targetYPosition = endePosition.y;

            if (weaponCreature)
            {
                weaponCreature.launchedProjectileThisFrame = true;
            }
        }
    }

    public class AlterantGroup : TallowClass
    {
        [Header("Assigned @ Runtime")]
        public Dictionary<Alterant, Alterant> instantiatedAlterants = new Dictionary<Alterant, Alterant>();
        public Dictionary<AlterantGroup, AlterantGroup> childAlterantGroups = new Dictionary<AlterantGroup, AlterantGroup>();
    }
}
