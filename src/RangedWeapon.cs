/*
 * Controls a creature's ranged weapon: where its fake projectile sits and how it scales, a
 * rate-limited auto-aim turn toward a target creature, and the attack press. OnAttackIsDown
 * reports an attack when the cooldown timer allows, OnAttacked reacts once per launched projectile
 * by clearing the creature's launch flag, and ResetToDefaultState repositions the fake projectile,
 * calls ResetRotation and restores its scale.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class RangedWeapon : Weapon
    {
        [Header("Ranged Weapon")]
        public FakeProjectile fakeProjectile;

        [Header("Ranged Weapon - Auto Aim")]
        public Transform containerToRotateForAutoAim;
        public float autoAimRotationVariance = 0;

        [Header("Ranged Weapon - Scale Fake Projectile")]
        public bool scaleFakeProjectileAfterLaunching;
        public float fakeProjectileScaleDuration;
        public FakeProjectile secondaryFakeProjectileToScale; // hack-solution for orbs flames

        public const float MaxDegreesPerSecond_Aiming = 260F;
        public const float MaxDegreesPerSecond_Returning = 200F;


        /// <summary>
        /// Empty by default; subclasses can call one of the two helpers below, which move the fake
        /// projectile to the body's fireball or bow spawn point.
        /// </summary>
        protected virtual void PutFakeProjectileOnAppropriatePoint() { }
        protected void PutFakeProjectileOnFireballSpawnPoint()
        {
            fakeProjectile.transform.position = creature.body.fireballSpawnPoint.position;
        }
        protected void PutFakeProjectileOnBowSpawnPoint()
        {
            fakeProjectile.transform.position = creature.body.bowSpawnPoint.position;
        }

        public override void ResetToDefaultState()
        {
            PutFakeProjectileOnAppropriatePoint();
            ResetRotation();
            RestoreFakeProjectileScale();
        }


        protected override bool _CreatureCanUseItem => creature.CurrentState.canUseItem;



        public override RangedWeapon ThisRangedWeapon => this;
        public override bool IsRangedWeapon => true;
        private bool AimsSlowly => true;



        /// <summary>
        /// Aims at the midpoint between the target's eye and center points.
        /// </summary>
        protected override void AutoAim_LookAtCreature(Creature targetCreature)
        {
            CreatureBody targetCreatureBody = targetCreature.body;

            Vector2 eyePoint = targetCreatureBody.eyePoint.position;
            Vector2 centerPoint = targetCreatureBody.centerPoint.position;

            Vector2 targetPoint = Vector2.Lerp(eyePoint, centerPoint, 0.5F);

            // Cache current rotation (needed for RotateTowards)
            Quaternion localRotation = containerToRotateForAutoAim.localRotation;


            // LookAt overwrites the rotation, which is why it was cached above; the pitch it
            // produces around x, negated, becomes the roll around z.
            containerToRotateForAutoAim.LookAt(targetPoint);
            float z = containerToRotateForAutoAim.localEulerAngles.x * -1;
            Quaternion newRotation = Quaternion.Euler(0, 0, z);

            if (AimsSlowly)
            {
                // Turns at most 260 degrees per second, e.g. about 4.3 degrees in a 1/60 s frame.
                containerToRotateForAutoAim.localRotation = Quaternion.RotateTowards(localRotation, newRotation, MaxDegreesPerSecond_Aiming * time.deltaTime);
            }
            else
            {
                containerToRotateForAutoAim.localRotation = newRotation;
            }


            OnAimedAtCreature();
        }
        protected virtual void OnAimedAtCreature() { }



        #region CREATURE AI


        /// <summary>
        /// Any distance counts, so only the creature's existence gates a ranged AI attack.
        /// </summary>
        public override bool IsCloseEnoughToAttackAsAI(CreatureAI creatureAI, Vector2 lastKnownPositionOfCreatureWeArePursuing)
        {
            return creature; // just make sure the creature's there
        }


        #endregion



        public override bool ShouldLaunchExtraProjectiles
        {
            get
            {
                if (!creature) return false;
                CreatureStruct creatureStruct = creature.creatureStruct;
                if (creatureStruct == null) return false;
                return creatureStruct.AlterantTracker.coreAttribute_multishotChance.LaunchExtraProjectiles;
            }
        }



        /// <summary>
        /// Reports an attack only once timer_canAttackAgain is done; the creature is checked again
        /// after the hop and after OnCastOrSwing.
        /// </summary>
        protected override void OnAttackIsDown(out bool attacked, out bool sendNetworkActionState)
        {
            attacked = false;
            sendNetworkActionState = false;
            if (timer_canAttackAgain.IsDone)
            {
                MakeCreatureHop(); // fun
                UpdateSeedFactoryIfNeeded();
                if (!creature) return; // just in case

                creature.creatureStruct.AlterantTracker.OnCastOrSwing(null, seedFactory);
                if (!creature) return; // just in case

                attacked = true;
                sendNetworkActionState = true;
            }
        }
        /// <summary>
        /// Consumes the creature's launchedProjectileThisFrame flag, so _OnAttacked runs once per
        /// launch even if OnAttacked is called again.
        /// </summary>
        protected override void OnAttacked()
        {
            if (creature.launchedProjectileThisFrame)
            {
                creature.launchedProjectileThisFrame = false;

                _OnAttacked();
            }
        }
        protected virtual void _OnAttacked()
        {
            // When a secondary fake projectile is set, it is scaled instead of the main one.
            if (scaleFakeProjectileAfterLaunching)
            {
                if (secondaryFakeProjectileToScale)
                {
                    secondaryFakeProjectileToScale.BeginScaling(fakeProjectileScaleDuration);
                }
                else
                {
                    fakeProjectile.BeginScaling(fakeProjectileScaleDuration);
                }
            }
        }


        /// <summary>
        /// Pairs with RestoreFakeProjectileScale, which ResetToDefaultState calls to bring the
        /// scale back to one.
        /// </summary>
        public override void ScaleFakeProjectileToZero()
        {
            fakeProjectile.transform.localScale = Vector3.zero;
        }
        public void RestoreFakeProjectileScale()
        {
            fakeProjectile.transform.localScale = Vector3.one;
        }
    }
}
