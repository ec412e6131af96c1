/*
 * Drives a staff cast as a timed state machine shaped like a melee swing. An attack press from
 * Idle or ReturningToIdle applies a pooled using-staff creature state, may pick a target, and
 * starts GoingUp. Each weapon update then moves through GoingDown, Down and ReturningToIdle.
 * Position eases between the body's staff points and rotation eases between stored rotations,
 * except in GoingDown with a target, where the staff points at it. At the end of GoingDown a
 * normal staff notifies the creature's AlterantTracker, while the Tallowmere wand fires a cutscene
 * projectile at the target's kitten.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class StaffModule : TallowBehaviour
    {
        // ============================================================== ENUMS

        #region Enums

        public enum StaffState : byte
        {
            Idle            = 0,
            GoingUp         = 1,
            Up              = 2,
            GoingDown       = 3,
            Down            = 4,
            ReturningToIdle = 5,
        }

        #endregion


        // ============================================================== SERIALIED FIELDS

        #region Editor Fields

        // ==================== HEADER ASSIGNED

        [Header("Staff")]
        public ElementalStaff weapon;

        // ==================== HEADER ASSIGNED @ RUNTIME

        [Header("Assigned @ Runtime")]
        public StaffState state;

        /// <summary>
        /// Twice the staff's up-to-down span, set only when a swing starts with a target.
        /// </summary>
        public float distanceToStartGoingDown;
        /// <summary>
        /// Kept across swings. The wand path never searches, so it uses whatever this already
        /// holds. ResetPositionAndRotation clears it.
        /// </summary>
        public Creature nearestCreature;
        /// <summary>
        /// Pooled state from the current cast. It is held until Down ends or ResetAllStates runs,
        /// then returned and nulled so it is not returned twice.
        /// </summary>
        public CreatureState instantiatedCreatureState;

        #endregion


        // ============================================================== NON-SERIALIED FIELDS

        /// <summary>Updated every frame.</summary>
        public Timer timer = new Timer();

        /// <summary>
        /// Used to make sure each creature doesn't get hit twice in the course of a single swing.
        /// </summary>
        public HashSet<Creature> creaturesHitThisSwing = new HashSet<Creature>();


        // ============================================================== PUBLIC PROPERTIES

        public bool IsBusySwinging => state == StaffState.GoingUp
                                      || state == StaffState.Up
                                      || state == StaffState.GoingDown
                                      || state == StaffState.Down;

        private bool IsTallowmereWand => weapon.itemID == InventoryItemID.Weapon_TallowmereWand;

        // ==============================================================================================================
        // ==============================================================================================================
        // UNITY MESSAGES
        // ==============================================================================================================
        // ==============================================================================================================

        #region Unity Messages

        private void OnDisable()
        {
            // Releases the pooled creature state and drops to Idle whenever the component is
            // disabled.
            ResetAllStates();
        }

        #endregion


        // ==============================================================================================================
        // ==============================================================================================================
        // PUBLIC METHODS
        // ==============================================================================================================
        // ==============================================================================================================

        #region Public Methods

        public void ResetAllStates()
        {
            // Unity's bool test, so a destroyed state object also counts as absent.
            if (instantiatedCreatureState)
            {
                instantiatedCreatureState.ReturnCreatureStateToPool();
                instantiatedCreatureState = null;
            }

            // Only the state is reset; pose, timer and nearestCreature are left as they were.
            state = StaffState.Idle;
        }

        public void OnCreatureAttackIsDown(SeedFactory seedFactory)
        {
            // Start new swing
            if (state == StaffState.Idle || state == StaffState.ReturningToIdle)
            {
                Creature creature = weapon.creature;
                // Duration passed to AffectCreature, fixed at 1 whatever the phase durations are.
                float    time     = 1.0f;

                // A fresh state is taken each swing. When starting from ReturningToIdle, the
                // previous one was already returned when Down ended.
                instantiatedCreatureState = CreatureState.AffectCreature(db.creatureState_usingStaff, creature, time);

                bool isTallowmereWand = IsTallowmereWand;

                // Look for target
                if (!isTallowmereWand)
                {
                    nearestCreature = Get.NearestCreature(creature
                        , creature.body.eyePoint.position
                        , creature.OpposingFaction
                        , true
                        , true
                        , null
                        , true
                        , CreatureList.Auto);
                }

                // The span is set only when a target exists, whether it was just found or kept by
                // the wand.
                if (nearestCreature)
                {
                    CreatureBody cb = creature.body;
                    distanceToStartGoingDown = Vector2.Distance(cb.staff_upPoint.position, cb.staff_downPoint.position) * 2;
                }

                state = StaffState.GoingUp;
                timer.SetNewDuration(db2.staffDuration_goingUp);

                // The wand skips the hop, the seed update and the cast notification, but still
                // plays the sound and animates.
                if (!isTallowmereWand)
                {
                    weapon.MakeCreatureHop();
                    weapon.UpdateSeedFactoryIfNeeded();
                    creature.creatureStruct.AlterantTracker.OnCastOrSwing(null, seedFactory);
                }

                // The null-conditional skips the sound when no profile is set.
                weapon.profile.weapon_swingSoundProfile?.PlaySoundEffect();
                // Applies the first GoingUp pose immediately.
                OnWeaponUpdate();
            }
            // Try to start another swing
            else if (state == StaffState.Down || (state == StaffState.GoingDown && timer.PercentageDone >= 0.50f))
            {
                // Buffers a follow-up cast, but only in Down or the second half of GoingDown.
                weapon.creature.body.attackAgain = true;
            }
        }

        /// <summary>
        /// Also forgets the target, so a wand cast after this has none.
        /// </summary>
        public void ResetPositionAndRotation()
        {
            transform.position      = weapon.creature.body.staff_idlePoint.position;
            transform.localRotation = db2.staffRotation_idle;

            nearestCreature = null;
        }

        #endregion


        // ==============================================================================================================
        // ==============================================================================================================
        // PRIVATE METHODS
        // ==============================================================================================================
        // ==============================================================================================================

        #region Private Methods

        public void OnWeaponUpdate()
        {
            // A missing weapon, creature or body skips the whole update, so the state does not
            // advance.
            if (!weapon)
                return;

            Creature creature = weapon.creature;

            if (!creature)
                return;

            CreatureBody cb = creature.body;

            if (!cb)
                return;

            switch (state)
            {
                case StaffState.GoingUp:
                    ProcessStaffState_GoingUp(cb);
                    break;

                case StaffState.GoingDown:
                    ProcessStaffState_GoingDown(cb);
                    break;

                case StaffState.Down:
                    ProcessStaffState_Down();
                    break;

                case StaffState.ReturningToIdle:
                    ProcessStaffState_ReturningToIdle(cb);
                    break;
            }
        }

        private void ProcessStaffState_GoingUp(CreatureBody parentCreatureBody)
        {
            // Smoothstep progress eases both position and rotation from idle to up.
            float how = timer.PercentageDoneSmoothStep;

            transform.position = Vector2.Lerp(parentCreatureBody.staff_idlePoint.position,
                parentCreatureBody.staff_upPoint.position,
                how);
            transform.localRotation = Quaternion.Lerp(db2.staffRotation_idle, db2.staffRotation_up, how);

            // The GoingDown timer is started on the same update that GoingUp ends.
            if (timer.IsDone)
            {
                state = StaffState.GoingDown;
                timer.SetNewDuration(db2.staffDuration_goingDown);
            }
        }

        private void ProcessStaffState_GoingDown(CreatureBody parentCreatureBody)
        {
            float how = timer.PercentageDoneSmoothStep;
            transform.position = Vector2.Lerp(parentCreatureBody.staff_upPoint.position,
                parentCreatureBody.staff_downPoint.position,
                how);

            if (nearestCreature && nearestCreature.body)
            {
                // Aim at the target, then flatten the rotation onto the 2D plane
                transform.LookAt(nearestCreature.body.centerPoint.position);
                // LookAt turns the forward axis toward the target; only its pitch is kept,
                // negated, as a z turn. With an unrotated parent, a target straight above reads as
                // x 270, giving -270, the same as 90 about z. Targets level to the left or right
                // both give 0.
                float angle = -transform.localEulerAngles.x;
                transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
            }
            else
            {
                // Without a target, rotation eases as in the other phases.
                transform.localRotation = Quaternion.Lerp(db2.staffRotation_up, db2.staffRotation_down, how);
            }

            if (timer.IsDone)
            {
                state = StaffState.Down;
                timer.SetNewDuration(db2.staffDuration_down);

                // Both branches run once, on the update that ends GoingDown.
                if (IsTallowmereWand)
                {
                    // Alert the Homeroom that a kitten has been activated
                    if (nearestCreature)
                    {
                        CreatureBody ncb = nearestCreature.body;

                        if (ncb)
                        {
                            Kitten kitten = ncb.kitten;

                            if (kitten)
                            {
                                Vector2 projectileSpawnPoint = weapon.projectileSpawnPoint.position;

                                //make it look like a magic projectile
                                CutsceneProjectile bullet = UnityEngine.Object.Instantiate(db.cutsceneProjectile_tallowmereSpell, projectileSpawnPoint, Quaternion.identity);

                                // Explicit cast: a null result stays null, while a sequence of
                                // another type would throw InvalidCastException.
                                ScriptedSequence_HomeRoomIntro_v2 introCutscene = (ScriptedSequence_HomeRoomIntro_v2) game.GetCurrentScriptedSequence(ScriptedSequenceID.HomeRoomIntro_v2);
                                if (introCutscene && bullet)
                                {
                                    // Registers the projectile with the running intro sequence.
                                    introCutscene.cutsceneProjectiles.Add(bullet);
                                }

                                HomeRoomKittenSpinner spinner = kitten.parentSpinner;
                                Transform destinationTransform = ncb.centerPoint;

                                if (destinationTransform)
                                {
                                    bullet.BeginMoving(projectileSpawnPoint, destinationTransform.position, 4f, destinationTransform, spinner);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // These returns happen after the switch to Down, so the cast still finishes
                    // its motion without the notification.
                    if (!weapon)
                        return;

                    Creature c = weapon.creature;

                    if (!c)
                        return;

                    CreatureStruct cs = c.creatureStruct;

                    if (cs == null)
                        return;

                    AlterantTracker at = cs.AlterantTracker;

                    if (at == null)
                        return;

                    // Uses the game's generic seed factory, not the one passed when the swing
                    // began.
                    at.OnFinishedCastingOrSwinging(nearestCreature, game.seedFactory_generic, weapon);
                }
            }
        }

        /// <summary>
        /// The pose is not touched here, so the staff holds where GoingDown left it.
        /// </summary>
        private void ProcessStaffState_Down()
        {
            // In the meantime... stop affecting creature
            if (timer.IsDone)
            {
                if (instantiatedCreatureState)
                {
                    instantiatedCreatureState.ReturnCreatureStateToPool();
                }

                // Nulled even if the test above failed, so a destroyed state is dropped as well.
                instantiatedCreatureState = null;
                state                     = StaffState.ReturningToIdle;
                timer.SetNewDuration(db2.staffDuration_returningToIdle);
            }
        }

        private void ProcessStaffState_ReturningToIdle(CreatureBody parentCreatureBody)
        {
            // Smoothstep progress eases from the down pose back to idle.
            float idk = timer.PercentageDoneSmoothStep;
            transform.position = Vector2.Lerp(parentCreatureBody.staff_downPoint.position,
                parentCreatureBody.staff_idlePoint.position,
                idk);
            transform.localRotation = Quaternion.Lerp(db2.staffRotation_down, db2.staffRotation_idle, idk);

            if (timer.IsDone)
            {
                // Idle does not move the staff, so it stays at the idle pose reached here.
                state = StaffState.Idle;
            }
        }

        #endregion
    }
}
