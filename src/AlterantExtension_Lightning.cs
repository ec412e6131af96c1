/*
 * Casts lightning from a weapon's creature or from a trap, and the weapon is checked first. The
 * bolt goes to the passed target or, for a creature, to the nearest opposing creature in line of
 * sight. A cast by a creature also puts it in the cast-lightning creature state. The bolt group
 * gets that state, the start point, the target's eye point, a seed and the projectile size.
 */
using UnityEngine;

namespace Tallowmere2
{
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
                // The size comes from the creature's alterant tracker, while the trap branch reads
                // the trap's tracker instead.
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
            if (targetCreature)
            {
                nearestCreature = targetCreature;
            }
            else
            {
                // A trap has no creature to search from, so it fires only when a target is passed
                // in.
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
                    // For a trap, the field keeps its earlier value, which is still passed to the
                    // bolt group below.
                    instantiatedCreatureState = CreatureState.AffectCreature(db.creatureState_usingAbility_castLightning, forCreature, -1.0f);
                }

                // The seed is drawn from the passed seedFactory with bounds 0 and 256.
                int seed = seedFactory.GetRandomInt(0, 256);
                LightningBoltGroup.CreateLightningBoltGroup(instantiatedCreatureState, weapon, startPosition, nearestCreature.body.eyePoint, seed, trap, null, size);
            }
        }
    }
}
