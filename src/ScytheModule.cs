/*
 * Drives a scythe swing as a timed state machine. An attack press starts a swing from Idle or
 * ReturningToIdle, and each weapon update then steps through GoingUp, GoingDown, Down and
 * ReturningToIdle. Along the way it moves this object's transform between the body's scythe points
 * and turns the weapon's manipulation transform between stored rotations. If an opposing creature
 * is found when the swing starts, the wielder also leaps toward it: a rigidbody velocity launches
 * it when GoingDown begins, and the leap stops when leapTimer ends. During GoingDown, and during
 * Down while leaping, the scythe collider is tested against on-screen creatures, and a shared hit
 * set limits each creature to one hit per swing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

using Object = UnityEngine.Object;

namespace Tallowmere2
{
    /// <summary>
    /// Phase durations and rotations come from db. Positions come from points on the wielding
    /// creature's body and are read again on every update, so the swing follows the body as it
    /// moves.
    /// </summary>
    public class ScytheModule : TallowBehaviour
    {
        // ============================================================== ENUMS

        #region Enums

        public enum ScytheState : byte
        {
            /// <summary>
            /// Values follow swing order. A press during ReturningToIdle still starts a new swing.
            /// IsBusySwinging counts GoingUp through Down.
            /// </summary>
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

        #region Editor Fields - Header

        [Header("Scythe")]
        public ScytheWeapon weapon;
        /// <summary>
        /// DealDamageToCreature tests this collider against each target's creature colliders, so
        /// its shape, moved along with this transform, decides what the swing hits.
        /// </summary>
        public PolygonCollider2D unityCollider;

        #endregion


        // ==================== HEADER ASSIGNED @ RUNTIME

        #region Editor Fields - Header: Assigned @ Runtime

        [Header("Assigned @ Runtime")]
        public ScytheState state;

        /// <summary>
        /// Set only when a target was found at swing start. It is cleared by OnStopLeaping and
        /// again when ReturningToIdle finishes.
        /// </summary>
        public bool leapingTowardsDestination;
        /// <summary>
        /// World-space leap goal, fixed when the swing starts. It does not follow the target
        /// afterwards.
        /// </summary>
        public Vector2 destination;
        /// <summary>
        /// Twice the distance between the body's scythe up and down points, worked out again each
        /// time a swing starts with a target.
        /// </summary>
        public float distanceToStartGoingDown;

        #endregion

        #endregion

        #region Variables - Update from Weapon

        /// <summary>
        /// Rotation goes on this weapon transform, while position goes on this module's own
        /// transform.
        /// </summary>
        private Transform transformForMeleeManipulation => weapon.transformForMeleeManipulation;

        #endregion

        // ============================================================== PUBLIC PROPERTIES

        public bool IsBusySwinging => state == ScytheState.GoingUp
                                      || state == ScytheState.Up
                                      || state == ScytheState.GoingDown
                                      || state == ScytheState.Down;

        // ============================================================== NON-SERIALIED FIELDS

        /// <summary>Updated every frame.</summary>
        public Timer timer = new Timer();
        /// <summary>
        /// Runs for the leap duration and is started when GoingUp ends with a leap. Leaving Down
        /// depends on this timer, not on timer.
        /// </summary>
        public Timer leapTimer = new Timer();

        /// <summary>
        /// Used to make sure each creature doesn't get hit twice in the course of a single swing.
        /// </summary>
        public HashSet<Creature> creaturesHitThisSwing = new HashSet<Creature>();


        // ==============================================================================================================
        // ==============================================================================================================
        // PUBLIC METHODS
        // ==============================================================================================================
        // ==============================================================================================================

        #region Public Methods

        public void OnCreatureAttackIsDown(SeedFactory seedFactory)
        {
            // Start new swing
            if (state == ScytheState.Idle || state == ScytheState.ReturningToIdle)
            {
                Creature creature = weapon.creature;
                
                // See if there's an enemy creature nearby we'd like to hit
                Creature target = Get.NearestCreature(creature
                    , creature.body.eyePoint.position
                    , creature.OpposingFaction
                    , true
                    , true
                    , null
                    , true
                    , CreatureList.Auto);

                // Without a target the swing still plays, but with no leap and no leaping creature
                // state.
                if (target)
                {
                    // Calculate destination
                    destination = target.creatureStruct.isBoss
                        ? target.body.centerPoint.position
                        : target.body.transform.position;

                    bool destinationWasOutsideSensibleBounds = false;

                    float xBefore = creature.body.transform.position.x;
                    // The offset puts the destination 1.25 units on the attacker's side of the
                    // target. Facing west, the offset is +1.25: attacker at x 10 and target at x 5
                    // gives 6.25.
                    if (creature.body.IsFacingWest)
                    {
                        destination += new Vector2(1.0f + 0.25f, 0.0f);

                        // Overshooting the attacker's own x would make the leap go backward.
                        // Attacker at x 10 and target at x 9.5 gives 10.75, so x is clamped to 10
                        // below.
                        if (destination.x > xBefore)
                        {
                            destinationWasOutsideSensibleBounds = true;
                        }
                    }
                    else
                    {
                        destination += new Vector2(-1.0f - 0.25f, 0.0f);

                        // Mirror of the west case: facing east, the offset is -1.25 and must not
                        // fall below the attacker's x.
                        if (destination.x < xBefore)
                        {
                            destinationWasOutsideSensibleBounds = true;
                        }
                    }

                    // Only x is clamped, so any vertical part of the leap remains while horizontal
                    // movement is removed.
                    if (destinationWasOutsideSensibleBounds)
                    {
                        destination.x = xBefore;
                    }

                    leapingTowardsDestination = true;

                    // Twice the scythe's up-to-down span; points 1.5 units apart give 3.
                    distanceToStartGoingDown = Vector2.Distance(creature.body.scythe_upPoint.position, creature.body.scythe_downPoint.position) * 2;

                    // The leaping state must cover the wind-up plus the leap, because the leap
                    // only begins once GoingUp finishes.
                    float total_timer = db.scytheDuration_goingUp + db.scytheLeapDuration;

                    CreatureState.AffectCreature(db.creatureState_leapingTowardsTarget, creature, total_timer);
                }

                // Cleared for every new swing, with or without a target, so creatures hit last
                // swing can be hit again.
                creaturesHitThisSwing.Clear();
                state = ScytheState.GoingUp;
                // The timer must be started before OnWeaponUpdate below reads its progress.
                timer.SetNewDuration(db.scytheDuration_goingUp);

                weapon.MakeCreatureHop();
                weapon.UpdateSeedFactoryIfNeeded();
                creature.creatureStruct.AlterantTracker.OnCastOrSwing(null, seedFactory);
                weapon.profile.weapon_swingSoundProfile.PlaySoundEffect();
                // Applies the first GoingUp pose at once rather than on the next weapon update.
                OnWeaponUpdate();
            }
            // Try to start another swing
            else if (state == ScytheState.Down || (state == ScytheState.GoingDown && timer.PercentageDone >= 0.50f))
            {
                // Buffers a follow-up swing, but only in Down or the second half of GoingDown. A
                // press in any other busy phase is dropped.
                weapon.creature.body.attackAgain = true;
            }
        }

        /// <summary>
        /// Snaps to the idle pose without touching state or timers.
        /// </summary>
        public void ResetPositionAndRotation()
        {
            transform.position               = weapon.creature.body.scythe_idlePoint.position;
            transformForMeleeManipulation.localRotation = db.scytheRotation_idle;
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
            CreatureBody cb = weapon.creature.body;
            float        how;

            switch (state)
            {
                case ScytheState.GoingUp:
                    // The smoothstep of the timer's progress eases the motion in and out. The same
                    // factor drives both position and rotation.
                    how = timer.PercentageDoneSmoothStep;

                    transform.position = Vector2.Lerp(cb.scythe_idlePoint.position, cb.scythe_upPoint.position, how);
                    transformForMeleeManipulation.localRotation = Quaternion.Lerp(db.scytheRotation_idle, db.scytheRotation_up, how);

                    // On the finishing update the pose sits at the up point, and GoingDown starts
                    // from there.
                    if (timer.IsDone)
                    {
                        state = ScytheState.GoingDown;

                        // The leap starts the moment we start going down
                        if (leapingTowardsDestination)
                        {
                            // Velocity comes from Game.GetDesiredVelocity, using the body's
                            // current position, destination and the leap duration. It is set once
                            // here and not changed again in this module until OnStopLeaping zeroes
                            // it.
                            cb.thisRigidbody.velocity = Game.GetDesiredVelocity(cb.transform.position, destination, db.scytheLeapDuration);
                            leapTimer.SetNewDuration(db.scytheLeapDuration);
                        }

                        // Reset after the leap setup, so GoingDown and the leap begin on the same
                        // update.
                        timer.SetNewDuration(db.scytheDuration_goingDown);
                    }

                    break;
                case ScytheState.GoingDown:
                    how = timer.PercentageDoneSmoothStep;

                    transform.position = Vector2.Lerp(cb.scythe_upPoint.position, cb.scythe_downPoint.position, how);
                    transformForMeleeManipulation.localRotation = Quaternion.Lerp(db.scytheRotation_up, db.scytheRotation_down, how);

                    // Damage is checked on every GoingDown update, so a creature entering the
                    // collider late in the arc is still hit.
                    DealDamageToEnemies();

                    // Contact with solid surfaces is only considered in the second half of the
                    // downswing.
                    if (timer.PercentageDone >= 0.50f)
                    {
                        weapon.HitSomethingSolidIfNeeded();
                    }

                    if (timer.IsDone)
                    {
                        state = ScytheState.Down;
                        // Down gets its own duration here, but the Down case below moves on by
                        // leapTimer instead.
                        timer.SetNewDuration(db.scytheDuration_down);
                    }

                    break;
                case ScytheState.Down:
                    // In the meantime... stop leaping
                    bool useLeapJustEnded = leapTimer.IsDone;

                    // While leaping, the wielder keeps moving with the blade down, so hits are
                    // still checked.
                    if (leapingTowardsDestination)
                    {
                        // I should call this once more anyway, so why not do it here anyway? We're here anyway...
                        DealDamageToEnemies();

                        if (useLeapJustEnded)
                        {
                            // Zeroes velocity and clears the leap flag, so the leap ends on the
                            // same update that leaves Down.
                            OnStopLeaping();
                        }
                    }

                    // Down is left whenever leapTimer reports done, whether or not this swing
                    // leapt.
                    if (useLeapJustEnded)
                    {
                        state = ScytheState.ReturningToIdle;
                        timer.SetNewDuration(db.scytheDuration_returningToIdle);
                    }

                    break;
                case ScytheState.ReturningToIdle:
                    // Eases from the down point back to idle. A press during this phase restarts
                    // GoingUp, which lerps from the idle point, so the pose jumps there.
                    how = timer.PercentageDoneSmoothStep;

                    transform.position = Vector2.Lerp(cb.scythe_downPoint.position, cb.scythe_idlePoint.position, how);
                    transformForMeleeManipulation.localRotation = Quaternion.Lerp(db.scytheRotation_down, db.scytheRotation_idle, how);

                    if (timer.IsDone)
                    {
                        state = ScytheState.Idle;
                        // Cleared regardless of what OnStopLeaping did, so the next swing leaps
                        // only if it finds a target.
                        leapingTowardsDestination = false;
                    }

                    break;
            }
        }

        /// <summary>
        /// Called every update during GoingDown, and during Down while leaping.
        /// </summary>
        private void DealDamageToEnemies()
        {
            Creature thisCreature = weapon.creature;

            // Opposing creatures are tested first, then the wielder's own faction.
            // DealDamageToCreature skips the wielder itself.
            foreach (Creature otherCreature in thisCreature.OpposingFaction.creaturesOnScreen)
            {
                DealDamageToCreature(otherCreature);
            }

            // Hit fellow faction sometimes when they're in the way, too
            foreach (Creature otherCreature in thisCreature.Faction.creaturesOnScreen)
            {
                DealDamageToCreature(otherCreature);
            }
        }

        /// <summary>
        /// At most one hit per creature per call: the first touching collider records the hit and
        /// exits the loop.
        /// </summary>
        private void DealDamageToCreature(Creature otherCreature)
        {
            // Skips null, self, dead and already-hit creatures. The hit set is cleared when a new
            // swing starts and in OnStopLeaping.
            if (otherCreature && otherCreature != weapon.creature
                              && otherCreature.IsAlive
                              && !creaturesHitThisSwing.Contains(otherCreature))
            {
                // Check to see if this ScytheModule's unity collider is touching any of the character's creature colliders.
                // It's *probably* better to do this kind of math outside the Unity physics system... 
                foreach (var creatureCollider in otherCreature.body.CreatureColliders)
                {
                    // IsTouching reports contacts found by the physics system, so results follow
                    // its last simulation step rather than this update's transform move.
                    if (Physics2D.IsTouching(creatureCollider.thisCollider, unityCollider))
                    {
                        // Recorded before the weapon is told, so every later check this swing
                        // skips this creature.
                        creaturesHitThisSwing.Add(otherCreature);
                        // The wielder's center and the victim's center are both passed along with
                        // the struck creature.
                        weapon.OnSwungAtCreature(otherCreature
                            , weapon.creature.body.centerPoint.position
                            , otherCreature.body.centerPoint.position);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Each guard returns before any change, which leaves leapingTowardsDestination set until
        /// ReturningToIdle clears it.
        /// </summary>
        private void OnStopLeaping()
        {
            if (!weapon)
                return;

            Creature creature = weapon.creature;

            if (!creature)
                return;

            CreatureBody cb = creature.body;

            if (!cb)
                return;

            leapingTowardsDestination = false;
            // Zeroes the whole velocity, vertical part included.
            cb.thisRigidbody.velocity = Vector2.zero;
            // Clearing here lets creatures already struck be hit again by any later check.
            creaturesHitThisSwing.Clear();
        }

        #endregion
    }
}
