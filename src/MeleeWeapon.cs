/*
 * Drives a creature's melee weapon: its swing pose, hit tests when a swing lands, damage or shield
 * blocks on struck creatures, feedback on solid hits, and range checks for creature AI. Every pose
 * change goes through SetMeleeWeaponState, which stores the state, places and rotates
 * transformForMeleeManipulation, toggles the swoosh object and gives meleeWeaponTimer new
 * durations. For primitive swingers, an attack press in Up starts a pull-back, OnWeaponUpdate
 * animates it and advances the states as the timer runs out, and Down chains straight into a pause
 * before returning up. OnAttacked finds struck creatures and sends each to OnSwungAtCreature, or
 * to HitSomethingSolidIfNeeded when none is struck.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class MeleeWeapon : Weapon
    {
        /// <summary>
        /// meleeWeaponTimer times the pull-back (0.05 s), the pause after the blow (0.1 s) and the
        /// return (0.06 s); each timed state replaces its duration, and OnWeaponUpdate reads its
        /// progress to animate and advance.
        /// </summary>
        [Header("Melee Weapon - Attack Again?")]
        public Timer meleeWeaponTimer = new Timer();

        [Header("Melee Weapon - Stuff")]
        public MeleeWeaponState meleeWeaponState;
        /// <summary>
        /// Together with transformForMeleeManipulation it measures WeaponLength for the AI range
        /// checks.
        /// </summary>
        public Transform meleeWeaponTopPoint;
        /// <summary>
        /// Only its position and scaled radius are used, as the circle HitSomethingSolidIfNeeded
        /// overlaps against solid layers.
        /// </summary>
        public CircleCollider2D meleeHitBlockCollider;

        /// <summary>
        /// The transform posed by each state: SetMeleeWeaponState snaps it and OnWeaponUpdate
        /// interpolates it for primitive swings. It is also the base end of WeaponLength.
        /// </summary>
        [Header("Melee Weapon - Transform for Melee Manipulation")]
        public Transform transformForMeleeManipulation;

        /// <summary>
        /// When set, OnAttacked overlaps this polygon with creature colliders and uses the circle
        /// collider to find contact points, so hits through it are only applied if circleCollider
        /// is also set.
        /// </summary>
        [Header("Melee Weapon - Hit Detection")]
        public PolygonCollider2D hitDetectionCollider;
        /// <summary>
        /// Its position before the Down pose is the start of every sweep, and its radius scaled by
        /// lossyScale.x sets the cast width.
        /// </summary>
        public CircleCollider2D circleCollider;

        /// <summary>
        /// Shown during Down and PauseBeforeReturningUp; hidden in Up, in PauseBeforeSwingingDown
        /// and when the wielder is stunned.
        /// </summary>
        [Header("Melee Weapon - Swoosh Object")]
        public GameObject swooshObject;

        /// <summary>
        /// When assigned it lifts UpPosition by 0.63 on y and makes the arm track the point in
        /// front of the body on equip.
        /// </summary>
        [Header("Melee Weapon - Zaerie Buzzsaw")]
        [SerializeField] private ZaerieBuzzsawModule zaerieBuzzsawModule = null;



        /// <summary>
        /// Enemies and minions wait 0.05 × 1.75 = 0.0875 s in the pull-back instead of 0.05 s.
        /// </summary>
        private const float EnemyPrimitivePullBackTimeMultiplier = 1.75F;

        #region ASSIGNED @ RUNTIME

        /// <summary>
        /// Poses built in OnAwake as z rotations from UpRotation and DownRotation; the pull-back
        /// pose is 25 degrees past up.
        /// </summary>
        [Header("Assigned @ Runtime")]

        private Quaternion localRotation_up = Quaternion.identity;
        private Quaternion localRotation_down = Quaternion.identity;
        private Quaternion localRotation_pullBack = Quaternion.identity;

        #endregion


        /// <summary>
        /// In this class it only scales the primitive attack delay: 0.09 × 2.3333333 ≈ 0.21 s.
        /// </summary>
        public const float PrimitivePauseDuration = 0.09F;
        /// <summary>
        /// Base pull-back time before the blade swings down, lengthened for enemies and minions.
        /// </summary>
        private const float PrimitivePauseDuration_PullBackDelay = 0.05F;
        private const float PrimitivePauseDuration_MiniDelay = 0.01F;
        /// <summary>
        /// Length of the ReturningUp interpolation from the down pose back to the up pose.
        /// </summary>
        private const float PrimitiveReturningUpDuration = 0.06F;



        protected override void OnAwake()
        {
            // The three poses are only built for primitive swingers. Other weapons keep the
            // identity rotation, because the state setter still writes localRotation_up and the
            // others.
            if (SwingsPrimitively)
            {
                localRotation_up   = Quaternion.Euler(0, 0, UpRotation);
                localRotation_down = Quaternion.Euler(0, 0, DownRotation);
                // E.g. an UpRotation of 0 gives a pull-back pose rotated 25 degrees around z.
                localRotation_pullBack = Quaternion.Euler(0, 0, UpRotation + 25F);
            }

            // Runs after the poses are built, so the first Up pose already uses the real up
            // rotation.
            SetMeleeWeaponState(MeleeWeaponState.Up);
        }
        /// <summary>
        /// Returns to the resting Up pose; as with any Up request, the stored state only changes if
        /// there is no creature or it can retract its item.
        /// </summary>
        public override void ResetToDefaultState()
        {
            SetMeleeWeaponState(MeleeWeaponState.Up);
        }

        /// <summary>
        /// Subclasses override these offsets and angles to shape the poses; UpPosition and
        /// MeleeOffsetUp are added to the body's axe up point, DownPosition to its axe down point.
        /// </summary>
        protected virtual Vector2 UpPosition   => zaerieBuzzsawModule ? new Vector2(0, 0.63F) : Vector2.zero;
        protected virtual float   UpRotation   => 0;
        protected virtual Vector2 DownPosition => Vector2.zero;
        protected virtual float   DownRotation => 0;
        public virtual Vector2 MeleeOffsetUp => Vector2.zero;



        /// <summary>
        /// True once the pull-back timer has run out while the state has not yet moved on to Down.
        /// </summary>
        protected override bool MeleeWeaponFinishedSwinging => (meleeWeaponState == MeleeWeaponState.PauseBeforeSwingingDown && meleeWeaponTimer.IsDone);
        public override ZaerieBuzzsawModule ZaerieBuzzsawModule => zaerieBuzzsawModule;
        public override bool IsMeleeWeapon => true;

        protected override bool _CreatureCanUseItem => creature.CurrentState.canUseItem;


        #region CREATURE AI

        /// <summary>
        /// Measures from the body's axe down point; e.g. a WeaponLength of 0.8 allows starting the
        /// tell within 0.8 × 2.75 = 2.2 units.
        /// </summary>
        public override bool IsCloseEnoughToStartTellFromFarAway(CreatureAI creatureAI, Vector2 lastKnownPositionOfTarget)
        {
            float distanceToTarget = GetDistanceToTarget(lastKnownPositionOfTarget);

            // GetDistanceToTarget returns −1 when the creature, body or axe down point is missing.
            if (distanceToTarget < 0) // failed
            {
                return false;
            }
            else // successful
            {
                return distanceToTarget <= (WeaponLength * 2.75F);
            }
        }
        /// <summary>
        /// Tests up to three short segments, from the axe down point, the axe up point and the body
        /// center, each reaching 90% of WeaponLength toward the target, and is true as soon as one
        /// meets a creature of the opposing faction.
        /// </summary>
        public override bool IsCloseEnoughToAttackAsAI(CreatureAI creatureAI, Vector2 target)
        {
            if (!creature)
                return false;

            CreatureBody body = creature.body;
            if (!body)
                return false;

            // A scythe module skips every distance and height check.
            if (ScytheModule)
                return true;

            // Also return false if the target position is below us
            if (target.y < body.transform.position.y)
                return false;

            // E.g. a measured reach of 1.0 becomes 0.9.
            float weaponLength = WeaponLength * 0.9f;

            // Down attack
            if (AttackWouldHitEnemyCreature(body.axeDownPoint.position, target, weaponLength))
                return true;

            // Up and horizontal attacks, only checked if the target position is above the center point
            Vector2 centerPoint = body.centerPoint.position;

            // Targets between the body pivot and the center point are only tested against the down
            // attack.
            if (target.y <= centerPoint.y)
                return false;

            if (target.y > centerPoint.y)
            {
                if (AttackWouldHitEnemyCreature(body.axeUpPoint.position, target, weaponLength))
                    return true;
            }

            // Horizontal attack
            if (AttackWouldHitEnemyCreature(centerPoint, target, weaponLength))
                return true;

            return false;
        }
        /// <summary>
        /// MoveTowards stops at the target, so the segment is weaponLength long, or shorter when
        /// the target is closer; e.g. from (0,0) toward (3,4) with length 1 it ends at (0.6,0.8).
        /// </summary>
        private bool AttackWouldHitEnemyCreature(Vector2 from, Vector2 target, float weaponLength)
        {
            Vector2 to = Vector2.MoveTowards(from, target, weaponLength);
            // Uses the game's shared preallocated buffer, so hits beyond its size are dropped and
            // its contents only hold until the next cast into it.
            RaycastHit2D[] hits = game.nonAllocRaycastHits;
            // This assumes every collider found there has a CreatureCollider, since the result is
            // used without a null check.
            int hitCount = Physics2D.LinecastNonAlloc(from, to, hits, (int)LayerMaskIndex.Creature);
            if (hitCount > 0)
            {
                Faction opposingFaction = creature.OpposingFaction;
                // Returns on the first hit owned by the wielder's opposing faction; creatures of
                // any other faction on the segment are passed over.
                for (int i = 0; i < hitCount; i++)
                {
                    if (hits[i].collider.GetComponent<CreatureCollider>().creatureBody.creature.Faction == opposingFaction)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Returns −1 as a failure marker; a real distance is never negative, which lets callers
        /// test for it.
        /// </summary>
        private float GetDistanceToTarget(Vector2 target)
        {
            if (!creature)
                return -1;

            CreatureBody body = creature.body;
            if (!body)
                return -1;

            Transform tf = body.axeDownPoint;
            if (!tf)
                return -1;

            float distance = Vector2.Distance(tf.position, target);
            return distance;
        }

        #endregion


        // Made to calculate if the creature is close enough to use it for now.
        private float WeaponLength => Vector2.Distance(transformForMeleeManipulation.position, meleeWeaponTopPoint.position);
        /// <summary>
        /// Flails skip the Down pose and the finish notification in OnAttacked, and the wielder's
        /// bounce in DoOnHitShieldKnockback.
        /// </summary>
        protected virtual bool IsFlail => false;
        /// <summary>
        /// Counts from the start of the pull-back to the end of the pause after the blow; Up and
        /// ReturningUp are not busy.
        /// </summary>
        public override bool IsBusySwinging
        {
            get
            {
                MeleeWeaponState meleeWeaponState = this.meleeWeaponState;
                return meleeWeaponState == MeleeWeaponState.PauseBeforeSwingingDown || meleeWeaponState == MeleeWeaponState.Down || meleeWeaponState == MeleeWeaponState.PauseBeforeReturningUp;
            }
        }
        /// <summary>
        /// Turns on the timer-driven swing cycle in OnAwake, OnAttackIsDown, OnWeaponUpdate, the
        /// Down state and AttackDelay.
        /// </summary>
        protected virtual bool SwingsPrimitively => false;



        /// <summary>
        /// Never reports an attack itself: for primitive swingers it starts the pull-back from Up
        /// and asks for the action state to be sent, or queues a follow-up swing while the weapon
        /// is recovering; presses in other states do nothing.
        /// </summary>
        protected override void OnAttackIsDown(out bool attacked, out bool sendNetworkActionState)
        {
            // Primitives don't need to worry about MeleeWeaponTimer
            if (SwingsPrimitively)
            {
                switch (meleeWeaponState)
                {
                    case MeleeWeaponState.Up:
                        attacked = false;
                        sendNetworkActionState = true;
                        SetMeleeWeaponState(MeleeWeaponState.PauseBeforeSwingingDown);
                        return;
                    case MeleeWeaponState.ReturningUp:
                    case MeleeWeaponState.PauseBeforeReturningUp:
                        // OnWeaponUpdate reads this to cut the pause or the return short and go
                        // straight back to Up.
                        creature.body.attackAgain = true;
                        break;
                }
            }


            attacked = false;
            sendNetworkActionState = false;
        }
        /// <summary>
        /// Runs a landed swing in order: Down pose and hop, swing bookkeeping and sound, one of two
        /// hit tests, then solid-block feedback when no creature was struck.
        /// </summary>
        protected override void OnAttacked()
        {
            // This filter limits the overlap and circle casts to the creature colliders' layer.
            ContactFilter2D creatureContactFilter = new ContactFilter2D() { layerMask = (int)LayerMaskIndex.Creature, useLayerMask = true };

            // Captured before the Down pose moves the weapon, so it marks where the swing started.
            Vector2 circleColliderPosition = Vector2.zero;
            if (!IsFlail)
            {
                if (circleCollider)
                {
                    circleColliderPosition = circleCollider.transform.position;
                }
                SetMeleeWeaponState(MeleeWeaponState.Down);
            }

            MakeCreatureHop();
            UpdateSeedFactoryIfNeeded();
            // Without a creature, creature struct or alterant tracker the swing stops here, after
            // the pose and hop but before any sound or hit test.
            if (!creature) return;

            CreatureStruct creatureStruct = creature.creatureStruct;
            if (creatureStruct == null) return;

            AlterantTracker alterantTracker = creatureStruct.AlterantTracker;
            if (alterantTracker == null) return;

            alterantTracker.OnCastOrSwing(null, seedFactory);

            if (profile)
            {
                SoundEffectProfile swingSoundProfile = profile.weapon_swingSoundProfile;
                if (swingSoundProfile)
                {
                    swingSoundProfile.PlaySoundEffect();
                }
            }

            OnMeleeWeaponStartedSwinging();

            if (hitDetectionCollider || circleCollider)
            {
                int hitCount;
                bool hitCreatureCollider = false;

                // Polygon path: every creature collider overlapping the hit shape is a candidate,
                // and a circle cast from the swing start toward each target's center finds the
                // contact point.
                if (hitDetectionCollider)
                {
                    Collider2D[] overlapArray = game.nonAllocColliders;
                    hitCount = hitDetectionCollider.OverlapCollider(creatureContactFilter, overlapArray);
                    // Without a circle collider no overlap is processed, so nothing is struck and
                    // the solid check below runs.
                    if (hitCount > 0 && circleCollider)
                    {
                        // Radius in world units; e.g. a radius of 0.2 on a transform scaled 1.5
                        // casts 0.3.
                        float radius = circleCollider.radius * circleCollider.transform.lossyScale.x;
                        RaycastHit2D[] hits = game.nonAllocRaycastHits;
                        for (int i = 0; i < hitCount; i++)
                        {
                            Collider2D collider = overlapArray[i];
                            if (collider)
                            {
                                CreatureCollider creatureCollider = collider.GetComponent<CreatureCollider>();
                                if (creatureCollider)
                                {
                                    if (!creature) return;
                                    CreatureBody body = creatureCollider.creatureBody;
                                    // Skips the wielder's own body.
                                    if (body && body != creature.body)
                                    {
                                        Creature c = body.creature;
                                        if (c)
                                        {
                                            if (!creature.BelongsToAPlayer || !c.BelongsToAPlayer) // cannot hit another player with weapon
                                            {
                                                Transform t = body.centerPoint;
                                                if (t)
                                                {
                                                    Vector2 targetPosition = t.position;
                                                    // Stays at the target's center when the cast never
                                                    // reaches this collider.
                                                    Vector2 hitPoint = targetPosition;
                                                    hitCreatureCollider = true;
                                                    Vector2 direction = (targetPosition - circleColliderPosition).normalized;
                                                    // No distance is given, so the first contact with
                                                    // the same collider anywhere along the direction is
                                                    // used.
                                                    int circleCastCount = Physics2D.CircleCast(circleColliderPosition, radius, direction, creatureContactFilter, hits);
                                                    for (int j = 0; j < circleCastCount; j++)
                                                    {
                                                        RaycastHit2D hit2D = hits[j];
                                                        if (hit2D.collider == collider)
                                                        {
                                                            hitPoint = hit2D.point;
                                                            break;
                                                        }
                                                    }
                                                    // Passes the wielder's center so the target can tell
                                                    // which side the blow came from.
                                                    OnSwungAtCreature(c, creature.body.centerPoint.position, hitPoint);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (circleCollider)
                {
                    // Circle path: sweeps the circle from its pre-swing position to where the Down
                    // pose put it; e.g. a move from (0,1) to (1,0) casts along (0.71,−0.71) for
                    // 1.41 units.
                    Vector2 startPoint = circleCollider.transform.position;
                    Vector2 direction = (startPoint - circleColliderPosition).normalized;
                    float distance = Vector2.Distance(circleColliderPosition, startPoint);
                    RaycastHit2D[] hits = game.nonAllocRaycastHits;
                    hitCount = Physics2D.CircleCastNonAlloc(circleColliderPosition, circleCollider.radius * Mathf.Abs(circleCollider.transform.lossyScale.x), direction, hits, distance, (int)LayerMaskIndex.Creature);

                    if (!creature) return;
                    CreatureBody creatureBody = creature.body;
                    if (!creatureBody) return;

                    for (int i = 0; i < hitCount; i++)
                    {
                        RaycastHit2D hit2D = hits[i];
                        Collider2D collider = hit2D.collider;
                        if (collider)
                        {
                            CreatureCollider creatureCollider = collider.GetComponent<CreatureCollider>();
                            if (creatureCollider)
                            {
                                CreatureBody body = creatureCollider.creatureBody;
                                if (body && body != creatureBody)
                                {
                                    if (!creature) return;
                                    Creature otherCreature = body.creature;
                                    if (otherCreature)
                                    {
                                        if (!creature.BelongsToAPlayer || !otherCreature.BelongsToAPlayer) // cannot hit another player with weapon
                                        {
                                            hitCreatureCollider = true;
                                            // The wielder's center comes through
                                            // ParentCreatureCenterPoint; if it is missing the hit
                                            // is not applied, yet hitCreatureCollider is already
                                            // set, so the solid check is still skipped.
                                            Transform targetTransform = ParentCreatureCenterPoint;
                                            if (targetTransform)
                                            {
                                                OnSwungAtCreature(body.creature, targetTransform.position, hit2D.point);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // A swing that struck no creature tests the hit-block circle instead.
                if (!hitCreatureCollider)
                {
                    HitSomethingSolidIfNeeded();
                }
            }

            if (!IsFlail)
            {
                Creature unknownCreatureAsParameter = null;
                // The tracker gets a null creature and the game's generic seed factory, while
                // OnCastOrSwing above used this weapon's seed factory.
                alterantTracker.OnFinishedCastingOrSwinging(unknownCreatureAsParameter, game.seedFactory_generic, this);
            }
        }
        /// <summary>
        /// Null when the creature or its body is gone, so callers must check the result.
        /// </summary>
        private Transform ParentCreatureCenterPoint
        {
            get
            {
                if (!creature) return null;
                CreatureBody creatureBody = creature.body;
                if (!creatureBody) return null;
                return creatureBody.centerPoint;
            }
        }
        /// <summary>
        /// Advances the primitive swing each frame; other weapons, and the Up and Down states, are
        /// left alone.
        /// </summary>
        protected override void OnWeaponUpdate()
        {
            if (SwingsPrimitively)
            {
                switch (meleeWeaponState) // pull back
                {
                    default:
                        break;
                    // Interpolates from up toward the pull-back rotation by timer progress, e.g.
                    // 40% done on a 25 degree pull-back gives 10 degrees past up, then swings down
                    // when the timer ends.
                    case MeleeWeaponState.PauseBeforeSwingingDown: // pull-back
                        {
                            if (!transformForMeleeManipulation) return;
                            transformForMeleeManipulation.localRotation = Quaternion.Lerp(localRotation_up, localRotation_pullBack, meleeWeaponTimer.PercentageDone);
                            if (meleeWeaponTimer.IsDone)
                            {
                                SetMeleeWeaponState(MeleeWeaponState.Down);
                            }
                            break;
                        }
                    // With a queued follow-up, Up comes at 70% of the 0.1 s pause (0.07 s);
                    // without one the full pause runs and the weapon then moves back gradually in
                    // ReturningUp.
                    case MeleeWeaponState.PauseBeforeReturningUp: // WAIT - preventing strange animations if not being attacked super quickly
                        {
                            if (!creature || !creature.body) return;
                            bool attackAgain = creature.body.attackAgain;
                            float percentageDone = meleeWeaponTimer.PercentageDone;

                            if (attackAgain && percentageDone >= 0.7F)
                            {
                                SetMeleeWeaponState(MeleeWeaponState.Up);
                            }
                            else if (percentageDone >= 1)
                            {
                                MeleeWeaponState newState = attackAgain ? MeleeWeaponState.Up : MeleeWeaponState.ReturningUp;
                                SetMeleeWeaponState(newState);
                            }
                            break;
                        }

                    // Interpolates rotation and position from the down pose to the up pose over
                    // 0.06 s; a queued follow-up ends it once 10% has passed (0.006 s).
                    case MeleeWeaponState.ReturningUp: // moving up
                        {
                            if (!transformForMeleeManipulation || !creature || !creature.body) return;

                            float percent = meleeWeaponTimer.PercentageDone;

                            transformForMeleeManipulation.localRotation = Quaternion.Lerp(localRotation_down, localRotation_up, percent);
                            // Both positions are recomputed each frame from the body's axe points,
                            // so the weapon follows them if they move.
                            transformForMeleeManipulation.localPosition = Vector2.Lerp(PRIMITIVE_DOWN_POSITION, PRIMITIVE_UP_POSITION, percent);

                            if ((creature.body.attackAgain && percent >= 0.1F) || meleeWeaponTimer.IsDone)
                            {
                                SetMeleeWeaponState(MeleeWeaponState.Up);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Hides the swoosh trail; the weapon pose and state are left as they are.
        /// </summary>
        public override void OnParentCreatureBecameStunned()
        {
            GameObject swooshObject = this.swooshObject;
            if (swooshObject is null) return;
            swooshObject.SetInactiveIfNeeded();
        }

        /// <summary>
        /// Primitive swingers use the fixed 0.09 × 2.3333333 ≈ 0.21 s; others take the delay from
        /// their profile.
        /// </summary>
        protected override float AttackDelay => SwingsPrimitively ? PrimitiveAttackDelay : profile.weapon_delayBetweenAttacks;
        private float PrimitiveAttackDelay => PrimitivePauseDuration * 2.3333333F;


        /// <summary>
        /// Rest position: the body's axe up point offset by UpPosition and MeleeOffsetUp, e.g. 0.63
        /// further along y when a buzzsaw module is assigned.
        /// </summary>
        private Vector2 PRIMITIVE_UP_POSITION => creature.body.axeUpPoint.localPosition.Plus(UpPosition).Plus(MeleeOffsetUp);
        private Vector2 PRIMITIVE_DOWN_POSITION => creature.body.axeDownPoint.localPosition.Plus(DownPosition);



        /// <summary>
        /// Single entry point for pose changes; each case writes the position, rotation, swoosh and
        /// timer that phase needs, and Down recurses once into PauseBeforeReturningUp for primitive
        /// swingers.
        /// </summary>
        public void SetMeleeWeaponState(MeleeWeaponState newState)
        {
            switch (newState)
            {
                case MeleeWeaponState.Up:
                    {
                        // The up pose below is applied even when the stored state is kept, e.g. a
                        // creature that cannot retract keeps its previous state while showing the
                        // up pose.
                        if (!creature || creature.CurrentState.canRetractItem)
                        {
                            meleeWeaponState = newState;
                        }
                        if (swooshObject) swooshObject.SetInactiveIfNeeded();
                        if (creature)
                        {
                            transformForMeleeManipulation.localPosition = PRIMITIVE_UP_POSITION;
                        }
                        transformForMeleeManipulation.localRotation = localRotation_up;
                        break;
                    }
                case MeleeWeaponState.PauseBeforeSwingingDown:
                    {
                        meleeWeaponState = newState;
                        if (swooshObject) swooshObject.SetInactiveIfNeeded();
                        if (creature)
                        {
                            transformForMeleeManipulation.localPosition = PRIMITIVE_UP_POSITION;
                        }
                        // Snaps straight to the pull-back rotation; for primitive swingers
                        // OnWeaponUpdate then replays the turn from up.
                        transformForMeleeManipulation.localRotation = localRotation_pullBack;
                        float newDuration = PrimitivePauseDuration_PullBackDelay;
                        if (creature.creatureStruct.IsEnemyOrMinion)
                        {
                            newDuration *= EnemyPrimitivePullBackTimeMultiplier; // slightly longer before attacking
                        }
                        meleeWeaponTimer.SetNewDuration(newDuration);
                        break;
                    }
                case MeleeWeaponState.Down:
                    {
                        meleeWeaponState = newState;
                        if (creature)
                        {
                            transformForMeleeManipulation.localPosition = PRIMITIVE_DOWN_POSITION;
                        }
                        transformForMeleeManipulation.localRotation = localRotation_down;
                        // The trail stays visible through the following pause and is hidden again
                        // on Up or PauseBeforeSwingingDown.
                        if (swooshObject) swooshObject.SetActive(true);

                        // Primitive swingers never rest in Down: the state is overwritten in the
                        // same call, so the down pose is held through the 0.1 s pause.
                        if (SwingsPrimitively)
                        {
                            SetMeleeWeaponState(MeleeWeaponState.PauseBeforeReturningUp);
                        }

                        break;
                    }
                case MeleeWeaponState.PauseBeforeReturningUp:
                    {
                        meleeWeaponState = newState;
                        swooshObject?.SetActive(true);
                        // OnWeaponUpdate checks the 70% and 100% marks of this 0.1 s wait.
                        meleeWeaponTimer.SetNewDuration(0.1F);
                        break;
                    }
                case MeleeWeaponState.ReturningUp:
                    {
                        meleeWeaponState = newState;
                        meleeWeaponTimer.SetNewDuration(PrimitiveReturningUpDuration);
                        break;
                    }
            }
        }



        /// <summary>
        /// Applies one blow: a block from the wielder's side goes to the shield with no damage,
        /// otherwise the target takes damage and blood is shown, with sparks at the contact point.
        /// </summary>
        public void OnSwungAtCreature(Creature otherCreature, Vector2 thisCreatureCenterPointPosition, Vector2 hitPoint)
        {
            // Repeats the callers' player-versus-player rule, so direct callers are held to it
            // too.
            if (creature.BelongsToAPlayer && otherCreature.BelongsToAPlayer) return; // cannot hit another player with weapon

            DamageBlob damage = new DamageBlob(creature.creatureStruct.AlterantTracker, itemID, Element);

            // Blocking depends only on the x of the wielder's center.
            if (otherCreature.CanBlockDamageFromXPosition(thisCreatureCenterPointPosition.x))
            {
                creature.ShakeAndFlinchNeck();

                // The shield receives the full damage amount, then OnHitShield handles the rest of
                // the response.
                otherCreature.instantiatedShield.OnBlockedDamage(damage.amount);
                OnHitShield(hitPoint, otherCreature);
                return;
            }

            LastHitInfo lastHitInfo = new LastHitInfo(itemID, ElementID, creature.Faction.id);
            CreatureStruct otherCreatureStruct = otherCreature.creatureStruct;
            CreatureBody otherCreatureBody = otherCreature.body;
            // When ReceiveDamage returns true, blood and a decal go at the contact point; when it
            // returns false on a creature that is not alive, a corpse-intensity splash goes at its
            // center instead, with a 0.25 shake.
            if (otherCreatureStruct.ReceiveDamage(ParentCreature, thisCreatureCenterPointPosition, damage, null, lastHitInfo))
            {
                game.SplashBloodAndCreateDecal(hitPoint, otherCreatureBody.bloodType);
            }
            else if (!otherCreatureStruct.IsAlive)
            {
                hitPoint = otherCreatureBody.centerPoint.position;
                game._SplashBlood(hitPoint, otherCreatureBody.bloodType, BloodSplashIntensity.FallenCorpse);
                otherCreatureBody.shaker.Shake(0.25F);
            }

            // In the corpse case hitPoint was replaced, so the sparks appear at the body's center.
            game.yellowHitSparks.EmitAtPosition(25, hitPoint);
        }



        /// <summary>
        /// Only acts when the wielder faces the hit point's x: a non-flail wielder's velocity
        /// becomes (0.75, 3) when facing west or (−0.75, 3) otherwise, and the shield holder's x
        /// velocity is set by its own facing while 1.7 is added to its existing y.
        /// </summary>
        protected void DoOnHitShieldKnockback(float hitPointX, Creature creatureHoldingShield)
        {
            CreatureBody myBody = creature.body;

            if (myBody.IsFacingX(hitPointX))
            {
                if (!IsFlail)
                {
                    float x = myBody.IsFacingWest ? 0.75F : -0.75F;
                    myBody.thisRigidbody.velocity = new Vector2(x, 3); // bop back if hit shield
                }

                CreatureBody shieldBody = creatureHoldingShield.body;
                Rigidbody2D rb = shieldBody.thisRigidbody;
                Vector2 velocity = rb.velocity;
                velocity.x = shieldBody.IsFacingWest ? 0.7F : -0.7F;
                velocity.y += 1.7F;
                rb.velocity = velocity;
            }
        }



        /// <summary>
        /// Returns true and plays impact feedback when the hit-block circle overlaps anything on
        /// the mask's layers; otherwise nothing happens and it returns false.
        /// </summary>
        public bool HitSomethingSolidIfNeeded()
        {
            if (!creature) return false;

            // Selects layers 8 and 16 only.
            const int DETECTION_MASK_65792 = (1 << 8) + (1 << 16);

            Vector3 hitBlockPosition = meleeHitBlockCollider.transform.position;
            float hitBlockRadius = meleeHitBlockCollider.radius * meleeHitBlockCollider.transform.lossyScale.x;
            Collider2D[] overlaps = game.nonAllocColliders;
            int numOverlaps = Physics2D.OverlapCircleNonAlloc(hitBlockPosition, hitBlockRadius, overlaps, DETECTION_MASK_65792);

            if (numOverlaps > 0)
            {
                // shake objects
                for (int i = 0; i < numOverlaps; i++)
                {
                    // Every overlapped collider is shaken, not only the first.
                    Game.ShakeColliderIfNeeded(overlaps[i]);
                }
                creature.ShakeAndFlinchNeck();
                game.meleeWeaponHitBlockParticles.EmitAtPosition(60, hitBlockPosition);
                db.meleeWeaponHitBlockSoundProfile.PlaySoundEffect();

                Player player = creature.player;
                if (player)
                {
                    // Camera shake only happens with exactly one human player; UI shake and
                    // vibration apply to this player either way.
                    if (game.option_shakeCameraOnHit.IsEnabled && game.TotalHumanPlayers == 1)
                    {
                        game.gameCamera.Shake(false, false, ShakeAmount.Regular, false);
                    }

                    if (game.option_shakeUIOnHit.IsEnabled)
                    {
                        player.hud.ShakeAllPanels(player);
                    }

                    player.AddVibration_MeleeWeaponHitSomething();
                }

                return true;
            }

            return false;
        }


        protected override void ___OnBecameEquipped()
        {
            // If we are a 2bite, always look towards the center point in front of our body.
            if (zaerieBuzzsawModule)
            {
                // Reads creature.body without a check, so this relies on the weapon being equipped
                // to a creature that has a body.
                CreatureBody body = creature.body;
                var whichArm = true;
                body.zaerieArm.LookAtTarget(body.GenericPointInFrontOfBody, whichArm);
            }
        }
    }
}
