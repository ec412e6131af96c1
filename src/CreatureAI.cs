/*
 * Drives a creature's behaviour each frame as a state machine keyed on the state field. Update and
 * OnCreatureReceivedDamage call OnUpdate, whose switch runs the logic for one state: it sets the
 * body's pending movement, flips, jumps and attack flags, and moves to the next state when timers
 * finish. Sighting goes through _CanSeePlayerCreature, which refreshes visiblePlayerCreature and
 * the last known target point; the pursuit, jump and attack logic all steer towards that point.
 * DoAttack counts weapon bursts and then hands back to Pursuing with a rest delay, while minions
 * and point-bound creatures use DoAStarNavigation over an asynchronous path job and fliers push
 * their rigidbody directly. LateUpdate runs after the frame's Update and abandons a pursuit that
 * has left the creature standing still, and network messages mirror state, tell and bloat changes
 * to other peers when online.
 */
using System.Collections.Generic;
using Tallowmere2;
using Tallowmere2.Astar;
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Several timers here serve as both countdowns and flags: HasDuration, IsDone and Reset
    /// separate an idle timer from a running or finished one, so resetting a timer changes which
    /// branch later checks take.
    /// </summary>
    public class CreatureAI : TallowBehaviour
    {
		[Header("Creature AI")]
        public CreatureAIState state;
        /// <summary>
        /// Almost every member reads this creature's body, weapon, faction or struct, so it must be
        /// assigned before the first Update runs.
        /// </summary>
        public Creature creature;
        public NearbyEnemyExclaimer nearbyEnemyExclaimer;

        [Header("Timers - Assigned @ Runtime")]
        public Timer exclaimTimer = new Timer();
        /// <summary>
        /// StartTell starts this at 0.55 seconds. DoAttack will not fire the first burst until the
        /// tell is showing and this timer has finished.
        /// </summary>
        public Timer tellTimer = new Timer();
        /// <summary>
        /// Shared by the three turning states. PauseBeforeTurning, TurningAround and
        /// PauseAfterTurning each set it for the step that follows, so only one of them uses it at
        /// a time.
        /// </summary>
        public Timer turningTimer = new Timer();
        /// <summary>
        /// Delay after exclaiming before any pursuit movement or attack is considered; Exclaiming
        /// sets it when it hands over to Pursuing.
        /// </summary>
        public Timer pursuingTimer = new Timer();
        /// <summary>
        /// Cooldown set by Jump, so jump decisions in Pursuing are not taken again every frame.
        /// </summary>
        public Timer jumpTimer = new Timer();
        /// <summary>
        /// Spacing between bursts of one attack sequence, used by HoldingMeleeWeaponDown and
        /// WaitingToAttackAgain.
        /// </summary>
        public Timer attackingTimer = new Timer();
        /// <summary>
        /// Cooldown between the jumps that MoveTowardsTargetPosition triggers while it follows an
        /// A* path.
        /// </summary>
        public Timer astarTimer = new Timer();
        /// <summary>
        /// Runs while the creature is stepping off an enemy's head. While it runs, the Pursuing
        /// state only steers towards the substituted target point.
        /// </summary>
        public Timer movingOffOfEnemyHeadTimer = new Timer();
        /// <summary>
        /// Limits re-flips towards a visible target above us to one every 0.825 seconds.
        /// </summary>
        public Timer shortXDistanceFlipTimer = new Timer();
        /// <summary>
        /// LateUpdate starts this when a pursuing creature stops moving with no visible player;
        /// when it finishes, the pursuit is abandoned.
        /// </summary>
        public Timer fallbackAbortPursuingTimer = new Timer();
        /// <summary>
        /// OnCreatureReceivedDamage sets this for 2 seconds. While it runs, the Pursuing state does
        /// not walk towards the target.
        /// </summary>
        public Timer justGotHitTimer = new Timer();
		/// <summary>
		/// CanBeginPatrollingOrFollowing starts this give-up delay. Merely having a duration also
		/// suppresses the target jumps in Pursuing.
		/// </summary>
		public Timer startPatrollingAgainTimer = new Timer();
		/// <summary>
		/// Rest after an attack sequence. Pursuing waits for half of it before moving and for all
		/// of it before attacking.
		/// </summary>
		public Timer restTimer = new Timer();
        /// <summary>
        /// Throttles the path-shortcut circle casts in DoAStarNavigation to one batch every 0.25
        /// seconds.
        /// </summary>
        public Timer circleCastTimer = new Timer();
        /// <summary>
        /// Range for the random rest after a finished attack sequence, before DoAttack applies the
        /// tell and weapon adjustments.
        /// </summary>
        private const float minPauseDurationAfterAttacking = 2.25f;
        private const float maxPauseDurationAfterAttacking = 2.75f;

		[Header("Creature We Are Pursuing - Assigned @ Runtime")]
        private Vector2 positionAtStartOfFrame;
        /// <summary>
        /// Closest living player creature seen by the last _CanSeePlayerCreature call, or null.
        /// That call clears it first, so it is only as fresh as the latest sight check.
        /// </summary>
        public Creature visiblePlayerCreature;
		private Vector2 _lastKnownPositionOfTarget;
		/// <summary>
		/// The point that the pursuit logic steers to. Every assignment also records our own center
		/// point, so ourPositionWhenLastSpottedTarget always belongs to the latest value, including
		/// ledge, ceiling and belly points that replace the player's real position.
		/// </summary>
		private Vector2 LastKnownPositionOfTarget
		{
			get
			{
				return _lastKnownPositionOfTarget;
			}
			set
			{
				_lastKnownPositionOfTarget = value;
                ourPositionWhenLastSpottedTarget = creature.body.centerPoint.position;
			}
		}
        /// <summary>
        /// Comparing its y with the target point's y shows whether the point was above or below us
        /// when it was set. Pursuing uses this to tell climbing after a target apart from having
        /// dropped below it.
        /// </summary>
        private Vector2 ourPositionWhenLastSpottedTarget;

        [Header("Attacking - Assigned @ Runtime")]
        public byte burstsDone;
        /// <summary>
        /// Starting justGotHitTimer stops the creature from walking for 2 seconds. The immediate
        /// OnUpdate(true) makes the patrol and turning states check behind as well as in front, so
        /// an attacker behind the creature can be spotted in the same frame.
        /// </summary>
        public void OnCreatureReceivedDamage()
        {
            justGotHitTimer.SetNewDuration(2.0f);
            this.OnUpdate(true);
        }

        /// <summary>
        /// Gives the rest timer a near-zero duration at start, so the rest checks in Pursuing and
        /// DoAttack are met shortly after the first sighting instead of after a full rest.
        /// </summary>
        private void Awake()
        {
            restTimer.SetNewDuration(0.01f);
        }


		[Header("A* Stuff - Assigned @ Runtime")]
        public bool waitingForPathingJob;
        /// <summary>
        /// Reused across requests and created on first need in DoAStarNavigation. Clearing its
        /// bestPath on arrival or at the end of a path forces a new request the next time
        /// navigation is needed.
        /// </summary>
        public Job_GetBestPath pathingJob;
        /// <summary>
        /// Index into pathingJob.bestPath of the node currently being walked to. It is clamped to
        /// the last node index wherever it advances.
        /// </summary>
        public int nextNodeIndex;
        /// <summary>
        /// World position that MoveTowardsTargetPosition walks to: either a path node or, within 2
        /// units, the goal itself.
        /// </summary>
        public Vector2 targetPosition;
        /// <summary>
        /// Goal position at the time of the current path request. Once the goal has moved 2.8 units
        /// or more from it, a new path is requested.
        /// </summary>
        public Vector2 parentCreaturePositionAtStartOfPathRequest;


		[Header("Assigned @ Runtime")]
        public Transform specificPoint_transform;
        public Vector2 specificPoint_worldPosition;
        /// <summary>
        /// Cleared together with the burst count in ResetBurstsDoneToZero.
        /// </summary>
        public bool teleportBehindPlayerWithKatana;
        /// <summary>
        /// Set by Exclaim and never cleared here. Under the StayStillUntilEnemyIsSeen override, the
        /// creature stands still and looks both ways until this is true.
        /// </summary>
        public bool hasSeenEnemy;
        /// <summary>
        /// Range of the random delay used both for giving up a pursuit in
        /// CanBeginPatrollingOrFollowing and for the stand-still fallback in LateUpdate.
        /// </summary>
        private const float PATROL_AGAIN_MIN_DELAY = 1.5f;
        private const float PATROL_AGAIN_MAX_DELAY = 1.9f;
        /// <summary>
        /// True once DoAStarNavigation has come within 0.5 units of a specific point. Either
        /// AStar_Begin method sets the state back to navigating.
        /// </summary>
        public bool HasReachedDestination
        {
            get
            {
                return state == CreatureAIState.FINISHED_ReachedSpecificPoint;
            }
        }
        private bool IsNavigatingToParentCreature
        {
            get
            {
                return state == CreatureAIState.NavigatingToParentCreature;
            }
        }
        private bool IsNavigatingToSpecificPoint
        {
            get
            {
                return state == CreatureAIState.NavigatingToSpecificPoint;
            }
        }
        /// <summary>
        /// The transform's current position is read every frame, so the goal follows it as it
        /// moves.
        /// </summary>
        public void AStar_BeginNavigatingToSpecificTransform(Transform specificTransform)
        {
            this.state = CreatureAIState.NavigatingToSpecificPoint;
            this.specificPoint_transform = specificTransform;
            this.EnableBehaviourIfNeeded();
        }
        /// <summary>
        /// The transform must be cleared here, because DoAStarNavigation prefers a transform over
        /// the world point whenever one is set.
        /// </summary>
        public void AStar_BeginNavigatingToSpecificWorldPoint(Vector2 newPoint)
        {
            this.state = CreatureAIState.NavigatingToSpecificPoint;
            this.specificPoint_transform = null;
            this.specificPoint_worldPosition = newPoint;
            this.EnableBehaviourIfNeeded();
        }
        private bool ThisCenterPointYIsFarBelowTargetY
        {
            get
            {
                float lastKnown_y = LastKnownPositionOfTarget.y;
                float this_y = this.creature.body.centerPoint.position.y;
                return (this_y < lastKnown_y  &&  Mathf.Abs(lastKnown_y - this_y) >= 2.0f);
            }
        }
        /// <summary>
        /// Only creatures of a dark faction look for player creatures. For any other faction this
        /// returns false without scanning or touching visiblePlayerCreature.
        /// </summary>
        private bool CanSeeEnemyCreature(Check check)
        {
            return (this.creature.Faction.IsDark) && this._CanSeePlayerCreature(check);
        }
        /// <summary>
        /// The check value is passed straight to CanSeeTransform and selects which directions count
        /// as visible.
        /// </summary>
        private bool _CanSeePlayerCreature(Check check)
        {
            // Cleared up front, so a false result always leaves it null even if it was set in the
            // previous frame.
            this.visiblePlayerCreature = null;

            if (this.game.dungeonRoomTransitioner.IsActiveOrFading)
            {
                return false;
            }
            bool isOnline = this.device.IsOnline;
            CreatureBody body = this.creature.body;
            // Offline, a creature that is off-screen or only partly visible spots nobody. Online,
            // the scan runs regardless of visibility but ignores players beyond
            // MaxEyesightDistance.
            if (isOnline  ||  body.IsCompletelyVisible)
            {
                // The starting value is never compared, because the first visible creature is
                // taken through the null test.
                float closestDistance = 0.0f;
                foreach (KeyValuePair<NetID, PlayerStruct> pair in this.game.currentGameStruct.netIDDatabase.playerStructs)
                {
                    Creature enemyCreature = pair.Value.CreatureStruct?.creature;
                    if (enemyCreature  &&  enemyCreature.IsAlive)
                    {
                        Transform eyePoint = enemyCreature.body.eyePoint;
                        if (body.CanSeeTransform(eyePoint, check))
                        {
                            // The distance between eye points, not centers, decides which visible
                            // player is closest.
                            float distance = Vector2.Distance(body.eyePoint.position, eyePoint.position);
                            if (isOnline  &&  distance > this.game.MaxEyesightDistance)
                            {
                                continue;
                            }
                            if (this.visiblePlayerCreature == null  ||  distance < closestDistance)
                            {
                                this.visiblePlayerCreature = enemyCreature;
                                closestDistance = distance;
                            }
                        }
                    }
                }
            }
            if (this.visiblePlayerCreature)
            {
                // When the player is at least this much higher than us, the recorded point is
                // shifted 0.75 towards our side. For example, us at (5, 1) and the player at (3,
                // 4) gives (3.75, 4).
                const float MIN_HEIGHT_DIFFERENCE = 1.5f;
                Vector2 enemyCenterPointPosition = this.visiblePlayerCreature.body.centerPoint.position;
                Vector2 newLastKnownPositionOfTarget = enemyCenterPointPosition;
                float enemy_y = enemyCenterPointPosition.y;
                Vector2 thisCenterPointPosition = body.centerPoint.position;
                float this_y = thisCenterPointPosition.y;
                if (enemy_y > this_y  &&  Mathf.Abs(enemy_y - this_y) >= MIN_HEIGHT_DIFFERENCE)
                {
                    float this_x = thisCenterPointPosition.x;
                    float enemy_x = enemyCenterPointPosition.x;
                    if (this_x > enemy_x)
                    {
                        newLastKnownPositionOfTarget.x += 0.75f;

                        Vector2 eyePointPosition = body.eyePoint.position;

                        // The shift is discarded, and the player's real center kept, if the
                        // shifted point holds a block or trap or if blocks or traps lie between
                        // our eye point and it.
                        if (this.game.TotalBlocksOrTrapsOnPoint(newLastKnownPositionOfTarget) > 0  ||  this.game.TotalBlocksAndTrapsInPath(eyePointPosition, newLastKnownPositionOfTarget) > 0)
                        {
                            newLastKnownPositionOfTarget = enemyCenterPointPosition;
                        }
                    }
                    else if (this_x < enemy_x)
                    {
                        // Mirror of the case above for a player to our right. When both x values
                        // are equal, neither branch runs and the real center is kept.
                        newLastKnownPositionOfTarget.x -= 0.75f;

                        Vector2 eyePointPosition = body.eyePoint.position;

                        if (this.game.TotalBlocksOrTrapsOnPoint(newLastKnownPositionOfTarget) > 0  ||  this.game.TotalBlocksAndTrapsInPath(eyePointPosition, newLastKnownPositionOfTarget) > 0)
                        {
                            newLastKnownPositionOfTarget = enemyCenterPointPosition;
                        }
                    }
                }
                // Going through the property also records where we stood at the moment of
                // sighting.
                this.LastKnownPositionOfTarget = newLastKnownPositionOfTarget;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Marks the enemy as seen and enters Exclaiming. A creature with a tell waits 0.4 seconds
        /// before pursuing instead of 0.5.
        /// </summary>
        private void Exclaim()
        {
            this.hasSeenEnemy = true;
            this.state = CreatureAIState.Exclaiming;
            CreatureBody body = this.creature.body;
            body.Exclaim(Direction.None);
            bool hasTell = (bool)body.tell;
            this.exclaimTimer.SetNewDuration(hasTell ? 0.4f : 0.5f);
        }
        private void Update()
        {
            this.OnUpdate(false);
        }
        /// <summary>
        /// respondingToNearbyCreatureExclaimer widens the sight check to front and behind only in
        /// the patrol and turning states; the other states ignore it.
        /// </summary>
        public void OnUpdate(bool respondingToNearbyCreatureExclaimer)
        {
            // When time is paused, the creature is incapacitated, or enemies may not move, nothing
            // runs. This includes the reset of pending movement below, so this method leaves
            // whatever was pending unchanged.
            if (Time.timeScale <= 0.0f  ||  this.creature.IsIncapacitated  ||  !this.game.dungeonRoomTransitioner.EnemiesCanMove)
            {
                return;
            }

            CreatureBody body = this.creature.body;
            // Cleared every frame, so a creature only walks in frames where its state explicitly
            // sets a direction. States that set nothing leave it standing.
            body.pendingMovementDirection = Direction.None;

            switch (this.state)
            {
                case CreatureAIState.FacingClosestFriendlyCreature:
                    {
                        // While a cutscene is on the stack, the creature keeps its current facing.
                        if (this.db.gameState_showingCutscene.IsOnStack)
                        {
                            break;
                        }
                        Creature ignoredCreature = null;
                        bool ignoreRaycast = true;
                        // Online, the search covers the whole room; offline, it covers only
                        // creatures on screen.
                        CreatureList creatureList = this.device.IsOnline ? CreatureList.InRoom : CreatureList.OnScreen;
                        // Searches the creature's own faction, so the creature turns to face the
                        // nearest creature on its side.
                        Creature nearestCreature = Get.NearestCreature(this.creature, body.eyePoint.position, this.creature.Faction, false, true, ignoredCreature, ignoreRaycast, creatureList);
                        if (nearestCreature)
                        {
                            body.FlipTowardsPositionX(nearestCreature.body.transform.position.x);
                        }
                    }
                    break;
                case CreatureAIState.Patrolling:
                    {
                        // With this override, and before any sighting, the creature stands still
                        // and checks behind as well as in front.
                        bool hasSeenEnemyToStop = this.creature.creatureStruct.aiOverride == CreatureAIOverride.StayStillUntilEnemyIsSeen  &&  !hasSeenEnemy;
                        Check check = (respondingToNearbyCreatureExclaimer  ||  hasSeenEnemyToStop) ? Check.FrontAndBehind : Check.Front;
                        if (CanSeeEnemyCreature(check))
                        {
                            Exclaim();
                        }
                        else
                        {
                            if (hasSeenEnemyToStop)
                            {
                                // Do nothing.
                            }
                            else
                            {
                                CreatureTell tell = body.tell;
                                // While the tell is showing or fading out, the patroller neither
                                // walks nor turns.
                                if (tell  &&  tell.IsShowingOrFadingOut)
                                {
                                    // Do nothing; stay put.
                                }
                                else if (body.IsFacingSomethingSolid  ||  body.IsAboutToWalkOffLedge_TightCheck)
                                {
                                    // A wall ahead or a ledge starts a three-step turn: a random
                                    // pause of 0.5 to 0.7 seconds, a flip over 0.15 seconds, then
                                    // a 0.4-second pause. Each step checks for enemies first.
                                    this.state = CreatureAIState.PauseBeforeTurning;
                                    this.turningTimer.SetNewDuration(this.game.seedFactory_generic.GetRandomFloat(0.5f, 0.7f));
                                }
                                else
                                {
                                    this.SetPendingMovementDirectionToDirectionWeAreFacing();
                                }
                            }
                        }
                    }
                    break;
                case CreatureAIState.PauseBeforeTurning:
                    {
                        Check check = (respondingToNearbyCreatureExclaimer) ? Check.FrontAndBehind : Check.Front;
                        if (CanSeeEnemyCreature(check))
                        {
                            Exclaim();
                        }
                        else
                        {
                            if (this.turningTimer.IsDone)
                            {
                                this.state = CreatureAIState.TurningAround;
                                // Flips to the opposite of the current facing over 0.15 seconds,
                                // which matches the turningTimer duration set next.
                                if (!body.IsFacingWest)
                                {
                                    body.flipper.FlipWest(0.15f);
                                }
                                else
                                {
                                    body.flipper.FlipEast(0.15f);
                                }
                                this.turningTimer.SetNewDuration(0.15f);
                            }

                        }
                    }
                    break;
                case CreatureAIState.TurningAround:
                    {
                        Check check = (respondingToNearbyCreatureExclaimer) ? Check.FrontAndBehind : Check.Front;
                        if (CanSeeEnemyCreature(check))
                        {
                            Exclaim();
                        }
                        else
                        {
                            if (this.turningTimer.IsDone)
                            {
                                this.state = CreatureAIState.PauseAfterTurning;
                                this.turningTimer.SetNewDuration(0.4f);
                            }
                        }
                    }
                    break;
                case CreatureAIState.PauseAfterTurning:
                    {
                        Check check = (respondingToNearbyCreatureExclaimer) ? Check.FrontAndBehind : Check.Front;
                        if (CanSeeEnemyCreature(check))
                        {
                            Exclaim();
                        }
                        else
                        {
                            if (this.turningTimer.IsDone)
                            {
                                // Returns to whichever idle state suits this creature; for an
                                // ordinary creature that is Patrolling again, now with the new
                                // facing.
                                this.BeginPatrollingOrFollowing();
                            }
                        }
                    }
                    break;
                case CreatureAIState.Exclaiming:
                    {
                        // Keeps facing the target during the exclamation, including when it moves
                        // behind us.
                        if (CanSeeEnemyCreature(Check.FrontAndBehind))
                        {
                            body.FlipTowardsPositionX(this.LastKnownPositionOfTarget.x);
                        }
                        if (this.exclaimTimer.IsDone)
                        {
                            this.state = CreatureAIState.Pursuing;
                            // Each pursuit starts with a fresh burst count and no tell showing.
                            this.ResetBurstsDoneToZero();
                            bool hasTell = (bool)body.tell;
                            this.pursuingTimer.SetNewDuration(hasTell ? 0.01f : 0.4f);
                        }
                    }
                    break;
                case CreatureAIState.Pursuing:
                    {
                        // Recorded before anything moves the body, for the stand-still check in
                        // LateUpdate.
                        this.positionAtStartOfFrame = body.transform.position;
                        CreatureBodyIs bodyIs = new CreatureBodyIs(body);
                        // True only while the 2-second post-hit timer is running; an idle timer
                        // with no duration does not count.
                        bool hasBeenHit = (this.justGotHitTimer.HasDuration  &&  !this.justGotHitTimer.IsDone);
                        if (this.movingOffOfEnemyHeadTimer.HasDuration)
                        {
                            // While the dismount timer runs and the creature is airborne and not
                            // against a wall, this frame only steers towards the substituted
                            // point. Landing, meeting a wall or the timer ending resets the timer,
                            // and normal pursuit follows.
                            if (!this.movingOffOfEnemyHeadTimer.IsDone  &&  !bodyIs.Grounded  &&  !bodyIs.FacingSomethingSolid)
                            {
                                float lastKnown_x1 = this.LastKnownPositionOfTarget.x;
                                body.FlipTowardsPositionX(lastKnown_x1);
                                if (!hasBeenHit  &&  body.IsFacingX(lastKnown_x1))
                                {
                                    this.SetPendingMovementDirectionToDirectionWeAreFacing();
                                }
                                break;
                            }
                            else
                            {
                                this.movingOffOfEnemyHeadTimer.Reset();
                            }
                        }
                        // Called only for its side effects: it refreshes visiblePlayerCreature
                        // and, when a player is seen, the last known point. When nobody is seen,
                        // the old point is kept.
                        CanSeeEnemyCreature(Check.FrontAndBehind);
                        
                        float lastKnown_x2 = this.LastKnownPositionOfTarget.x;
                        Vector2 thisCenterPointPosition = body.centerPoint.position;
                        float this_x = thisCenterPointPosition.x;
                        // A 0.5-unit x dead zone prevents turning while nearly level with the
                        // point, and standing on an enemy suppresses turning entirely.
                        if (Mathf.Abs(lastKnown_x2 - this_x) >= 0.5f  &&  !bodyIs.StandingOnEnemy)
                        {
                            this.FlipTowardsTargetIfNotFlipping();
                        }

                        // Nothing below runs until the post-exclaim delay ends, although the
                        // creature may already have turned above.
                        if (!this.pursuingTimer.IsDone)
                        {
                            break;
                        }


                        // Between half and all of the rest, the creature may move, but the attack
                        // below waits until the rest is complete.
                        float rest_percentage = this.restTimer.PercentageDone;
                        if (rest_percentage < 0.5f)
                        {
                            break;
                        }


                        float lastKnown_y = this.LastKnownPositionOfTarget.y;
                        float this_y = thisCenterPointPosition.y;
                        bool lastKnownIsHigherThanUs_y = (lastKnown_y > this_y);

                        // These flags carry the result of the position analysis below to the
                        // movement and jump code further down. When shouldBeginPatrolling is set,
                        // it enables the walk-towards-target branch, and the hit timer can cancel
                        // it.
                        bool shouldJumpTowardsTarget = false;
                        bool shouldJump = false;
                        bool shouldBeginPatrolling = false;
                        bool ourFacingMatchesTargetFacing = body.IsFacingX(lastKnown_x2);
                        // The analysis runs only when we are not facing the point; when we do face
                        // it, shouldBeginPatrolling is set straight away.
                        if (!ourFacingMatchesTargetFacing)
                        {
                            if (lastKnownIsHigherThanUs_y)
                            {
                                // The point was above us when it was recorded, and no player is in
                                // sight now, so the creature tries to climb after it.
                                if (this.ourPositionWhenLastSpottedTarget.y < lastKnown_y  &&  !this.visiblePlayerCreature)
                                {
                                    if (body.HasRoomToJump)
                                    {
                                        float distance = Vector2.Distance(thisCenterPointPosition, this.LastKnownPositionOfTarget);
                                        // Within 0.5 units of the point, a nearby ledge ground
                                        // point replaces it when one is found. Otherwise, and at
                                        // larger distances, a jump towards the point is requested
                                        // unless a give-up delay has started.
                                        if (distance <= 0.5f)
                                        {
                                            body.GetNearbyLedgeGroundPoint(out bool foundLedgePoint, out Vector2 newPosition);
                                            if (foundLedgePoint)
                                            {
                                                this.LastKnownPositionOfTarget = newPosition;
                                            }
                                            else
                                            {
                                                shouldJumpTowardsTarget = !this.startPatrollingAgainTimer.HasDuration;
                                            }
                                        }
                                        else
                                        {
                                            shouldJumpTowardsTarget = !this.startPatrollingAgainTimer.HasDuration;
                                        }
                                    }
                                    else
                                    {
                                        // Without room to jump, the plain jump flag is set only
                                        // when the creature is grounded, not facing something
                                        // solid, not flipping and not already counting down to
                                        // patrol.
                                        shouldJump = (!this.startPatrollingAgainTimer.HasDuration  &&  bodyIs.Grounded  &&  !body.IsFacingSomethingSolid  &&  !body.flipper.IsFlipping);
                                    }
                                }
                                else if (this.visiblePlayerCreature)
                                {
                                    // Re-flips towards a visible player above us no more than once
                                    // every 0.825 seconds.
                                    if (this.shortXDistanceFlipTimer.IsDone)
                                    {
                                        this.FlipTowardsTargetIfNotFlipping();
                                        this.shortXDistanceFlipTimer.SetNewDuration(0.825f);
                                    }
                                }
                                else if (this.ourPositionWhenLastSpottedTarget.y > lastKnown_y)
                                {
                                    // We were above the point when it was recorded, so we have
                                    // dropped below it since. The code probes from one unit ahead
                                    // down to one unit ahead and one below; if nothing is in the
                                    // way, that lower point becomes the target.
                                    float xAmount = body.IsFacingWest ? -1.0f : 1.0f;
                                    Vector2 point1 = thisCenterPointPosition.Plus(xAmount, 0.0f);
                                    Vector2 point2 = thisCenterPointPosition.Plus(xAmount, -1.0f);
                                    int blockCount = this.game.TotalBlocksAndTrapsInPath(point1, point2);
                                    if (blockCount == 0)
                                    {
                                        this.LastKnownPositionOfTarget = point2;
                                    }
                                    else if (bodyIs.FacingSomethingSolid)
                                    {
                                        // Look below to see if there's a ledge we can climb back up.
                                        Direction opppositeDirection = body.CurrentOppositeDirection;
                                        // Both searches use the direction opposite to our facing.
                                        // If neither finds a spot, the pursuit goes to
                                        // BeginPatrollingIfNeeded, which may only start its delay
                                        // this frame.
                                        this.game.GetOppositeLedgeToWalkTo(thisCenterPointPosition, opppositeDirection, out bool found, out Vector2 ledgePoint);
                                        if (found)
                                        {
                                            this.LastKnownPositionOfTarget = ledgePoint;
                                        }
                                        else
                                        {
                                            // Look up to see if there's a hole & clearance in the ceiling that we can go up to enter again.
                                            this.game.GetCeilingEntryPointToWalkTo(thisCenterPointPosition, opppositeDirection, out bool foundCeilingEntryPoint, out Vector2 ceilingEntryPoint);
                                            if (foundCeilingEntryPoint)
                                            {
                                                this.LastKnownPositionOfTarget = ceilingEntryPoint;
                                            }
                                            else
                                            {
                                                this.BeginPatrollingIfNeeded();
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        this.BeginPatrollingIfNeeded();
                                        break;
                                    }
                                }
                                else  if (bodyIs.Grounded)
                                {
                                    // Grounded with no usable record: if the cell one unit ahead
                                    // is empty, an upward vacant location from there becomes the
                                    // target. Any failure hands the pursuit to
                                    // BeginPatrollingIfNeeded.
                                    Vector2 point = thisCenterPointPosition.PlusX(body.IsFacingWest ? -1.0f : 1.0f);
                                    if (this.game.TotalBlocksOrTrapsOnPoint(point) == 0)
                                    {
                                        this.game.GetUpwardsLVacantLocation(point, out bool didFind, out Vector2 vacantLocation);
                                        if (didFind)
                                        {
                                            this.LastKnownPositionOfTarget = vacantLocation;
                                        }
                                        else
                                        {
                                            this.BeginPatrollingIfNeeded();
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        this.BeginPatrollingIfNeeded();
                                        break;
                                    }
                                }
                                else
                                {
                                    this.BeginPatrollingIfNeeded();
                                    break;
                                }
                            }
                            else
                            {
                                // We are no longer below the point, but it was above us when it
                                // was set and the player is out of sight. The creature looks for a
                                // way up: a nearby ledge point first, then a gap beside the
                                // ceiling overhead.
                                if (!this.visiblePlayerCreature  &&  this.ourPositionWhenLastSpottedTarget.y < lastKnown_y)
                                {
                                    body.GetNearbyLedgeGroundPoint(out bool foundLedgePoint, out Vector2 newPosition);
                                    if (foundLedgePoint)
                                    {
                                        this.LastKnownPositionOfTarget = newPosition;
                                    }
                                    else
                                    {
                                        Vector2 point = thisCenterPointPosition;
                                        // The ray runs from our center straight up to the top edge
                                        // of the camera view.
                                        float maxY = this.game.MainUnityCamera.ScreenToWorldPoint(new Vector2(0.0f, Screen.height)).y;
                                        Vector2 rayEnd = new Vector2(this_x, maxY);
                                        Vector2 intersectionPoint = game.GetBlockIntersectionFromLine(point, rayEnd);
                                        // When the ray hits a block, the point one unit below the
                                        // hit is tested for a supporting block 1.5 units to the
                                        // right and 1.5 lower, then the same to the left. For
                                        // example, a hit at (4, 9) gives (4, 8), checks (5.5, 6.5)
                                        // and then (2.5, 6.5), and aims at (5.5, 8) or (2.5, 8)
                                        // respectively.
                                        if (intersectionPoint != Vector2.zero)
                                        {
                                            intersectionPoint.y -= 1.0f;
                                            float edgeBuffer = 1.5f;
                                            Vector2 belowRight = intersectionPoint.Plus(edgeBuffer, -edgeBuffer);
                                            if (this.game.TotalBlocksOnPoint(belowRight) > 0)
                                            {
                                                this.LastKnownPositionOfTarget = intersectionPoint.PlusX(edgeBuffer);
                                            }
                                            else
                                            {
                                                Vector2 belowLeft = intersectionPoint.Plus(-edgeBuffer, -edgeBuffer);
                                                if (this.game.TotalBlocksOnPoint(belowLeft) > 0)
                                                {
                                                    this.LastKnownPositionOfTarget = intersectionPoint.PlusX(-edgeBuffer);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Whatever the search found, walking is allowed afterwards.
                                shouldBeginPatrolling = true;
                            }
                        }
                        else // Is Facing Target
                        {
                            shouldBeginPatrolling = true;
                        }

                        // A running hit timer cancels walking. A finished one is reset here, so it
                        // stops affecting later frames.
                        if (shouldBeginPatrolling  &&  this.justGotHitTimer.HasDuration)
                        {
                            if (this.justGotHitTimer.IsDone)
                            {
                                this.justGotHitTimer.Reset();
                            }
                            else
                            {
                                shouldBeginPatrolling = false;
                            }
                        }

                        Weapon weapon = this.creature.CurrentWeapon;
                        bool closeEnoughToAttack;

                        // Standing on an enemy with a weapon that is not mid-swing either counts
                        // as being in range, if the weapon says so, or starts moving off the head.
                        if (weapon  && !weapon.IsBusySwinging  &&  bodyIs.StandingOnEnemy)
                        {
                            if (weapon.StandingOnEnemyIsConsideredInRangeForAttacking)
                            {
                                closeEnoughToAttack = true;
                            }
                            else
                            {
                                // Probes two units each way. The target x shifts by +1 when the -2
                                // probe reports the nearer non-negative distance, by -1 when the
                                // +2 probe does, and otherwise by one unit in the facing
                                // direction. For example, distances of 0.6 behind and 1.8 in front
                                // give +1.
                                float distanceBehind = body.DistanceToBlock(-2.0f);
                                float distanceInFront = body.DistanceToBlock(2.0f);
                                float xAmount;
                                if (distanceBehind < distanceInFront  &&  distanceBehind >= 0)
                                {
                                    xAmount = 1.0f;
                                }
                                else if (distanceInFront < distanceBehind  &&  distanceInFront >= 0)
                                {
                                    xAmount = -1.0f;
                                }
                                else
                                {
                                    xAmount = (body.IsFacingWest) ? -1.0f : 1.0f;
                                }
                                Vector2 point =  this.LastKnownPositionOfTarget.PlusX(xAmount);
                                // The shifted point is used if it is empty. Otherwise a free belly
                                // position in front or behind is tried, and if there is none the
                                // creature gives up the pursuit.
                                if (this.game.TotalBlocksOrTrapsOnPoint(point) == 0)
                                {
                                    this.LastKnownPositionOfTarget = point;
                                }
                                else
                                {
                                    CreatureBody.GetFreeBellyPositionInFrontOrBack(this.LastKnownPositionOfTarget, out bool didFindPoint, out Vector2 freeBellyPosition);
                                    if (didFindPoint)
                                    {
                                        this.LastKnownPositionOfTarget = freeBellyPosition;
                                    }
                                    else
                                    {
                                        this.BeginPatrollingIfNeeded();
                                        return;
                                    }
                                }
                                // Starts the 0.8-second dismount handled at the top of this case
                                // and skips the rest of this frame.
                                this.movingOffOfEnemyHeadTimer.SetNewDuration(0.8f);
                                return;
                            }
                        }
                        else
                        {
                            // Without a weapon this is always true.
                            closeEnoughToAttack = this.IsCloseEnoughToAttack;
                        }

                        if (closeEnoughToAttack)
                        {
                            // Close enough but with the player out of sight, the creature gives up
                            // instead of attacking the remembered point.
                            if (this.visiblePlayerCreature)
                            {
                                if (!hasBeenHit)
                                {
                                    if (ourFacingMatchesTargetFacing  &&  !this.creature.IsFlinching)
                                    {
                                        // Near a ledge, or over a chasm with no wall ahead, the
                                        // creature keeps walking forward while in range, provided
                                        // it was not just hit, faces the point and is not
                                        // flinching.
                                        if (body.IsAlmostOnLedge  ||  (!bodyIs.FacingSomethingSolid  &&  body.IsOverChasm))
                                        {
                                            this.SetPendingMovementDirectionToDirectionWeAreFacing();
                                        }
                                    }
                                }

                                // Attacks only once the rest is fully over and we face the visible
                                // player's center.
                                if (rest_percentage >= 1.0f  &&  (!this.visiblePlayerCreature  ||  body.IsFacingX(this.visiblePlayerCreature.body.centerPoint.position.x)))
                                {
                                    this.DoAttack();
                                }
                            }
                            else
                            {
                                this.BeginPatrollingIfNeeded();
                            }
                        }
                        else
                        {
                            if (this.visiblePlayerCreature)
                            {
                                CreatureTell tell = body.tell;
                                // A tell that is not showing yet is started early when the weapon
                                // reports the point near enough, and it is broadcast when online
                                // as host or captain.
                                if (tell  &&  !tell.IsShowing  &&  this.IsCloseEnoughToStartTellFromFarAway)
                                {
                                    this.StartTell(true);
                                }
                            }

                            // Walking towards a jump spot or off a ledge takes priority over the
                            // other movement choices, provided we face the point and were not just
                            // hit.
                            if (shouldJump  ||  body.IsAlmostOnLedge)
                            {
                                if (ourFacingMatchesTargetFacing  &&  !hasBeenHit)
                                {
                                    this.SetPendingMovementDirectionToDirectionWeAreFacing();
                                }
                            }
                            else if (shouldBeginPatrolling)
                            {
                                // With the player or the point in sight ahead, the creature walks
                                // towards it unless it was hit, is blocked, or the stand-still
                                // cheat is on.
                                if (this.visiblePlayerCreature  ||  body.CanSeePosition(this.LastKnownPositionOfTarget, Check.Front))
                                {
                                    if (ourFacingMatchesTargetFacing  &&  !hasBeenHit  &&  !bodyIs.FacingSomethingSolid  &&  !game.cheat_enemiesStandStill.isEnabled)
                                    {
                                        this.SetPendingMovementDirectionToDirectionWeAreFacing();
                                    }
                                }
                                else
                                {
                                    if (lastKnownIsHigherThanUs_y)
                                    {
                                        // For a point above us that was above us when recorded and
                                        // has blocks both above and below, the point is shifted
                                        // one unit in the facing direction if that cell is empty.
                                        if (this.ourPositionWhenLastSpottedTarget.y < lastKnown_y  &&  this.game.PointHasBlocksAboveAndBelow(this.LastKnownPositionOfTarget))
                                        {
                                            Vector2 point = this.LastKnownPositionOfTarget.PlusX(body.IsFacingWest ? -1.0f : 1.0f);
                                            if (this.game.TotalBlocksOrTrapsOnPoint(point) == 0)
                                            {
                                                this.LastKnownPositionOfTarget = point;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When the point is out of sight and not above us, the
                                        // creature just walks, and the jump logic below is
                                        // skipped.
                                        if (ourFacingMatchesTargetFacing  &&  !hasBeenHit  &&  !bodyIs.FacingSomethingSolid)
                                        {
                                            this.SetPendingMovementDirectionToDirectionWeAreFacing();
                                        }
                                        break;
                                    }
                                }
                            }

                            // A requested target jump waits for the jump cooldown; in the air, the
                            // creature first turns towards the point.
                            if (shouldJumpTowardsTarget)
                            {
                                if (!this.jumpTimer.IsDone)
                                {
                                    break;
                                }
                                else
                                {
                                    if (!bodyIs.Grounded)
                                    {
                                        this.FlipTowardsTargetIfNotFlipping();
                                    }
                                    this.Jump();
                                }
                            }
                            else
                            {
                                // Optional jump for weapons whose AI profile allows it. It needs
                                // the point to be higher, the cooldown to have ended and headroom
                                // above us.
                                if (lastKnownIsHigherThanUs_y  &&  jumpTimer.IsDone  &&  weapon  &&  weapon.AI.jumpTowardsEnemyIfNeeded  &&  body.HasRoomToJump)
                                {
                                    float heightDifference = Mathf.Abs(lastKnown_y - this_y);
                                    float minimumHeightDifference = 1.5f;
                                    // For a point at least 1.5 above us, any of three clearance
                                    // tests allows the jump: from 3 above us straight to the
                                    // point; straight up from us to the point's height; or from 3
                                    // above us across to the point's x, then to the point. With us
                                    // at (2, 1) and the point at (6, 5), the tests are (2, 4)→(6,
                                    // 5), then (2, 1)→(2, 5), then (2, 4)→(6, 4) with (6, 4)→(6,
                                    // 5).
                                    if (this.ourPositionWhenLastSpottedTarget.y < lastKnown_y  &&  heightDifference >= minimumHeightDifference)
                                    {
                                        Vector2 pointAbovePlayer = new Vector2(this_x, this_y + 3.0f);

                                        if (this.game.TotalBlocksAndTrapsInPath(pointAbovePlayer, this.LastKnownPositionOfTarget) == 0)
                                        {
                                            this.Jump();
                                        }
                                        else
                                        {
                                            Vector2 pointDirectlyAbove = new Vector2(this_x, lastKnown_y);
                                            if (this.game.TotalBlocksAndTrapsInPath(thisCenterPointPosition, pointDirectlyAbove) == 0)
                                            {
                                                this.Jump();
                                            }
                                            else
                                            {
                                                Vector2 pointNextToEnemy = new Vector2(lastKnown_x2, pointAbovePlayer.y);
                                                if (this.game.TotalBlocksAndTrapsInPath(pointAbovePlayer, pointNextToEnemy) == 0  &&  this.game.TotalBlocksAndTrapsInPath(pointNextToEnemy, this.LastKnownPositionOfTarget) == 0)
                                                {
                                                    this.Jump();
                                                }
                                            }
                                        }
                                    }
                                    else if (bodyIs.FacingSomethingSolid  &&  heightDifference <= minimumHeightDifference)
                                    {
                                        // When the point is within 1.5 of our height and something
                                        // solid is ahead, the creature jumps if the line from 1.5
                                        // above us across to the point's x has no blocks. Traps
                                        // are not counted in this test.
                                        float indexAboveCenterPoint = this_y + minimumHeightDifference;
                                        Vector2 pointAbovePlayer = new Vector2(this_x, indexAboveCenterPoint);
                                        Vector2 pointNextToEnemy = new Vector2(lastKnown_x2, indexAboveCenterPoint);
                                        if (game.TotalBlocksInPath(pointAbovePlayer, pointNextToEnemy) == 0)
                                        {
                                            this.Jump();
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                case CreatureAIState.HoldingMeleeWeaponDown:
                    {
                        // Holds the attack input every frame of the hold. After 0.13 seconds, the
                        // creature waits 0.14 seconds before DoAttack fires the next burst.
                        body.attackIsHeld = true;
                        if (this.attackingTimer.IsDone)
                        {
                            this.state = CreatureAIState.WaitingToAttackAgain;
                            this.attackingTimer.SetNewDuration(0.14f);
                        }
                    }
                    break;
                case CreatureAIState.WaitingToAttackAgain:
                {
                        // DoAttack either schedules another burst or ends the sequence and returns
                        // to Pursuing.
                        if (this.attackingTimer.IsDone)
                        {
                            this.DoAttack();
                        }
                        else
                        {
                            // Just keep waiting.
                        }
                    }
                    break;
                case CreatureAIState.NavigatingToParentCreature:
                case CreatureAIState.NavigatingToSpecificPoint:
                    {
                        this.DoAStarNavigation();
                    }
                    break;
                case CreatureAIState.Flying_LookingForTarget:
                    {
                        // Online, only the copy controlled by this device searches for targets;
                        // offline, the search waits until the creature is fully visible.
                        if (device.IsOnline)
                        {
                            if (!creature.IsControlledByDevice)
                            {
                                break;
                            }
                        }
                        else
                        {
                            if (!body.IsCompletelyVisible)
                            {
                                break;
                            }
                        }

						Creature ignoredCreature = null;
						bool ignoreRaycast = true;
                        bool onlyTargetCreaturesThatCanCreaturesSee = false;
                        bool onlyTargetCreaturesWithLineOfSight = true;
                        CreatureList creatureList = this.device.IsOnline ? CreatureList.InRoom : CreatureList.OnScreen;
                        // Finds the nearest opposing creature in line of sight, rather than using
                        // the faction-gated player scan that the walking states use.
                        Creature nearestCreature = Get.NearestCreature(this.creature, body.eyePoint.position, this.creature.OpposingFaction, onlyTargetCreaturesThatCanCreaturesSee, onlyTargetCreaturesWithLineOfSight, ignoredCreature, ignoreRaycast, creatureList);
                        if (nearestCreature == null)
                        {
                            break;
                        }
                        body.Exclaim(body.DirectionOfX(this.LastKnownPositionOfTarget.x));
                        this.LastKnownPositionOfTarget = nearestCreature.body.centerPoint.position;
                        body.FlipTowardsPositionX(this.LastKnownPositionOfTarget.x);
                        this.state = CreatureAIState.Flying_FlyingTowardsTarget;
                        if (device.IsOnline  &&  this.creature.IsControlledByDevice)
                        {
                            // Other peers receive the new state as its byte value.
                            NetworkStruct_NetID_Byte sendStruct = new NetworkStruct_NetID_Byte(this.creature.creatureStruct.netID, (byte)this.state);
                            this.network.message_setCreatureAIState.SendToOthers(sendStruct);
                        }
                        // Runs OnUpdate again at once, so the flying state takes effect in the
                        // same frame.
                        this.Update();
                    }
                    break;
                case CreatureAIState.Flying_FlyingTowardsTarget:
                    this.FlyTowardsClosestCreature();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The stand-still cheat blocks every jump made through here, and the 0.325-second cooldown
        /// is set only when a jump happens.
        /// </summary>
        private void Jump()
        {
            if (this.game.cheat_enemiesStandStill.isEnabled)
            {
                return;
            }
            CreatureBody body = this.creature.body;
            body.Jump();
            const float MIN_DURATION_UNTIL_CHECKING_AGAIN = 0.325f;
            this.jumpTimer.SetNewDuration(MIN_DURATION_UNTIL_CHECKING_AGAIN);
        }
        private void FlipTowardsTargetIfNotFlipping()
        {
            CreatureBody body = this.creature.body;
            if (!body.flipper.IsFlipping)
            {
                body.FlipTowardsPositionX(this.LastKnownPositionOfTarget.x);
            }
        }
        /// <summary>
        /// Pursuit paths call this rather than BeginPatrollingOrFollowing, so giving up always
        /// passes through the delay below.
        /// </summary>
        private void BeginPatrollingIfNeeded()
        {
            if (this.CanBeginPatrollingOrFollowing)
            {
                this.BeginPatrollingOrFollowing();
            }
        }
        /// <summary>
        /// This getter has a side effect. The first call while the timer has no duration starts a
        /// random delay of 1.5 to 1.9 seconds and returns false; later calls return true once that
        /// delay finishes. It returns false without touching the timer while the weapon is
        /// mid-swing or the creature is airborne.
        /// </summary>
        private bool CanBeginPatrollingOrFollowing
        {
            get
            {
                if (WaitingForWeaponToFinish || !this.creature.body.IsGrounded)
                {
                    return false;
                }
                if (this.startPatrollingAgainTimer.Duration == 0.0f)
                {
                    float delayDuration = this.game.seedFactory_generic.GetRandomFloat(PATROL_AGAIN_MIN_DELAY, PATROL_AGAIN_MAX_DELAY);
                    this.startPatrollingAgainTimer.SetNewDuration(delayDuration);
                    return false;
                }
                return this.startPatrollingAgainTimer.IsDone;
            }

        }
        /// <summary>
        /// Resetting both give-up timers here means a later pursuit starts its delays from scratch.
        /// Minions follow their parent, fliers look for targets, NPCs face friendly creatures, and
        /// every other creature patrols with its weapon rotation reset.
        /// </summary>
        public void BeginPatrollingOrFollowing()
        {
            this.startPatrollingAgainTimer.Reset();
            this.fallbackAbortPursuingTimer.Reset();
            this.StopTell(true);
            if (this.creature.IsMinion)
            {
                this.state = CreatureAIState.NavigatingToParentCreature;
            }
            else
            {
                CreaturePrefab creaturePrefab = this.creature.creatureStruct.creaturePrefab;
                if (creaturePrefab  &&  creaturePrefab.fliesTowardsTarget)
                {
                    this.state = CreatureAIState.Flying_LookingForTarget;
                }
                else
                {
                    if (this.creature.IsNPC)
                    {
                        this.state = CreatureAIState.FacingClosestFriendlyCreature;
                    }
                    else
                    {
                        this.state = CreatureAIState.Patrolling;
                        this.creature.CurrentWeapon?.ResetRotation();
                    }
                }
            }
        }
        /// <summary>
        /// True while the current weapon is mid-swing; false with no weapon.
        /// </summary>
        private bool WaitingForWeaponToFinish
        {
            get
            {
                Weapon weapon = this.creature.CurrentWeapon;
                return weapon  &&  weapon.IsBusySwinging;
            }
        }
        /// <summary>
        /// False when there is no creature or weapon; otherwise the weapon decides from the last
        /// known point.
        /// </summary>
        private bool IsCloseEnoughToStartTellFromFarAway
        {
            get
            {
                if (!this.creature)
                {
                    return false;
                }
                Weapon weapon = this.creature.CurrentWeapon;
                if (!weapon)
                {
                    return false;
                }
                return weapon.IsCloseEnoughToStartTellFromFarAway(this, this.LastKnownPositionOfTarget);
            }
        }
        /// <summary>
        /// Sets this frame's movement to the facing direction; OnUpdate clears it again at the
        /// start of the next frame.
        /// </summary>
        private void SetPendingMovementDirectionToDirectionWeAreFacing()
        {
            CreatureBody body = this.creature.body;
            body.pendingMovementDirection = (body.IsFacingWest) ? Direction.West : Direction.East;
        }
        /// <summary>
        /// Retargets to the nearest opposing creature in line of sight on each call, and keeps the
        /// old point when none is found.
        /// </summary>
        public void FlyTowardsClosestCreature()
        {
            const bool ONLY_TARGET_CREATURES_THAT_CREATURES_CAN_SEE = false;
            const bool ONLY_TARGET_CREATURES_WITH_LINE_OF_SIGHT = true;

            CreatureBody body = this.creature.body;
            Creature ignoredCreature = null;
            bool ignoreRaycast = true;
            CreatureList creatureList = device.IsOnline ? CreatureList.InRoom : CreatureList.OnScreen;
            Creature nearestCreature = Get.NearestCreature(creature, body.eyePoint.position, creature.OpposingFaction, ONLY_TARGET_CREATURES_THAT_CREATURES_CAN_SEE, ONLY_TARGET_CREATURES_WITH_LINE_OF_SIGHT, ignoredCreature, ignoreRaycast, creatureList);
            if (nearestCreature)
            {
                this.LastKnownPositionOfTarget = nearestCreature.body.centerPoint.position;
            }

            body.FlipTowardsPositionX(this.LastKnownPositionOfTarget.x);
            if (!device.IsOffline || !this.app.localSettings.bullshotMode)
            {
                // Adds speed times deltaTime along the unit direction each frame, so velocity
                // builds up towards the point instead of being set. For example, a flyingSpeed of
                // 4 at a deltaTime of 0.02 adds 0.08 per frame. The push is skipped only when the
                // device is offline and the local bullshotMode setting is on.
                Vector2 direction = (this.LastKnownPositionOfTarget - (Vector2)body.centerPoint.position).normalized * creature.Prefab.flyingSpeed * time.deltaTime;
                body.thisRigidbody.velocity += direction;
            }

            ZaerieArm zaerieArm = body.zaerieArm;
            // Creatures with this arm also aim it at the same point they fly towards.
            if (zaerieArm)
            {
                const bool areWeAboutToCastFireball = false;
                zaerieArm.LookAtTarget(this.LastKnownPositionOfTarget, areWeAboutToCastFireball);
            }
        }
        /// <summary>
        /// Ends a burst sequence by clearing the count, the katana flag and any showing tell, and
        /// broadcasts the tell change when online as host or captain.
        /// </summary>
        private void ResetBurstsDoneToZero()
        {
            this.burstsDone = 0;
            this.teleportBehindPlayerWithKatana = false;

            this.StopTell(true);
        }
        /// <summary>
        /// Without a weapon the creature always counts as in range; otherwise the weapon decides
        /// from the last known point.
        /// </summary>
        private bool IsCloseEnoughToAttack
        {
            get
            {
                Weapon weapon = this.creature.CurrentWeapon;
                if (!weapon)
                {
                    return true;
                }
                else
                {
                    return weapon.IsCloseEnoughToAttackAsAI(this, this.LastKnownPositionOfTarget);
                }
            }
        }
        /// <summary>
        /// True when the body has a bloat module, which turns DoAttack into the bloat sequence.
        /// </summary>
        public bool IsBloat
        {
            get
            {
                BloatModule bloatModule = this.creature.body.bloatModule;
                return bloatModule != null;
            }
        }
        /// <summary>
        /// Starts the bloat sequence locally. Online with AI authority, it tells other peers,
        /// sending the DoingBloatSequence state id and a float of -1.
        /// </summary>
        private void BeginBloatSequence()
        {
            this.creature.body.bloatModule.AffectCreatureAndBeginSequence(this.creature);
            if (device.IsOnline  &&  device.HasAIAuthority)
            {
                NetworkStruct_NetID_UShort_Float sendStruct = new NetworkStruct_NetID_UShort_Float(creature.creatureStruct.netID, (ushort)CreatureStateID.DoingBloatSequence, -1);
                network.message_affectCreatureWithCreatureState.SendToOthers(sendStruct);
            }
        }
        /// <summary>
        /// The tell timer starts only when the tell actually begins. Only an online host or captain
        /// broadcasts the start, with state byte 1 and the current position.
        /// </summary>
        public void StartTell(bool sendNetworkMessage)
        {
            CreatureBody body = this.creature.body;
            CreatureTell tell = body.tell;
            if ((bool)tell  &&  tell.StartTell(body.tellProfile))
            {
                tellTimer.SetNewDuration(0.55f);
                if (sendNetworkMessage  &&  this.device.IsOnline  &&  this.device.IsHostOrCaptain)
                {
                    int state = 1;
                    NetworkStruct_NetID_Byte_Vector2 sendStruct = new NetworkStruct_NetID_Byte_Vector2(creature.creatureStruct.netID, (byte)state, body.transform.position);
                    this.network.message_setCreatureTellState.SendToOthers(sendStruct);
                }
            }
        }
        /// <summary>
        /// Only a showing tell is stopped, and not during a long, intense swing, which keeps the
        /// tell visible. The broadcast uses state byte 2.
        /// </summary>
        public void StopTell(bool sendNetworkMessage)
        {
            CreatureBody body = this.creature.body;
            CreatureTell tell = body.tell;
            if ((bool)tell  &&  tell.IsShowing)
            {
                {
                    Weapon weapon = this.creature.CurrentWeapon;
                    if (weapon  &&  weapon.IsBusySwinging  &&  weapon.SwingingIsLongAndIntense)
                    {
                        return;
                    }
                }
                tell.FadeOut();
                if (sendNetworkMessage  &&  this.device.IsOnline  &&  this.device.IsHostOrCaptain)
                {
                    int state = 2;
                    NetworkStruct_NetID_Byte_Vector2 sendStruct = new NetworkStruct_NetID_Byte_Vector2(creature.creatureStruct.netID, (byte)state, body.transform.position);
                    this.network.message_setCreatureTellState.SendToOthers(sendStruct);
                }
            }
        }
        /// <summary>
        /// Called from Pursuing for the first burst and from WaitingToAttackAgain for each later
        /// burst.
        /// </summary>
        private void DoAttack()
        {
            // Bloat creatures skip the rest, tell and burst logic entirely.
            if (this.IsBloat)
            {
                this.BeginBloatSequence();
                return;
            }
            else
            {
                if (!restTimer.IsDone)
                {
                    return;
                }
            }

            CreatureBody body = this.creature.body;
            CreatureTell tell = body.tell;
            // A burst needs the tell to be showing with its tellTimer finished. Until then, the
            // tell is started (only while no burst has fired) and the method returns, to be called
            // again from a later frame.
            if (tell)
            {
                if (!(tell.IsShowing  &&  this.tellTimer.IsDone))
                {
                    if (this.burstsDone == 0)
                    {
                        this.StartTell(true);
                    }
                    return;
                }
            }
            Weapon weapon = this.creature.CurrentWeapon;
            WeaponAIProfile weaponAIProfile;
            if (weapon)
            {
                body.attackIsDown = true;
                ++this.burstsDone;
                weaponAIProfile = weapon.AI;
                {
                    int amountOfBursts;
                    {
                        // For example, a profile with 3 bursts in room 7 is capped to 2, a melee
                        // weapon adds 1 to make 3, an extra-attacks room adds 2 to make 5, and an
                        // elite doubles that less one for 9. Rooms up to 5 cap at 1 and rooms up
                        // to 10 at 2; a profile of 0 skips the caps. An elite LightningOrb always
                        // gets exactly 3.
                        amountOfBursts = weaponAIProfile.bursts;
                        CreatureStruct creatureStruct = this.creature.creatureStruct;
                        DungeonRoomStruct dungeonRoomStruct = creatureStruct.ParentDungeonRoomStruct;
                        if (amountOfBursts > 0)
                        {
                            ushort roomNumber = dungeonRoomStruct.roomNumber;
                            if (roomNumber <= 5)
                            {
                                if (amountOfBursts > 1)
                                {
                                    amountOfBursts = 1;
                                }
                            }
                            else if (roomNumber <= 10)
                            {
                                if (amountOfBursts > 2)
                                {
                                    amountOfBursts = 2;
                                }
                            }
                        }
                        if (weapon.IsMeleeWeapon)
                        {
                            ++amountOfBursts;
                        }
                        if (dungeonRoomStruct.HasModifier_ExtraAttacks)
                        {
                            amountOfBursts += 2;
                        }
                        if (creatureStruct.isElite)
                        {
                            if (weapon is LightningOrb)
                            {
                                amountOfBursts = 3;
                            }
                            else
                            {
                                amountOfBursts = amountOfBursts * 2 - 1;
                            }
                        }
                    }
                    
                    // burstsDone was incremented above, so a count of 1 finishes after the first
                    // burst.
                    if (this.burstsDone < amountOfBursts)
                    {
                        if (weapon.IsMeleeWeapon)
                        {
                            // Melee bursts press and hold for 0.13 seconds, and OnUpdate runs now
                            // so the hold applies this frame. Ranged bursts wait 0.19 seconds
                            // instead.
                            this.state = CreatureAIState.HoldingMeleeWeaponDown;
                            this.attackingTimer.SetNewDuration(0.13f);
                            this.Update();
                        }
                        else
                        {
                            this.state = CreatureAIState.WaitingToAttackAgain;
                            this.attackingTimer.SetNewDuration(0.19f);
                        }
                        return;
                    }
                }
                // The sequence is over; only melee weapons have attackIsDown cleared here.
                this.ResetBurstsDoneToZero();
                if (weapon.IsMeleeWeapon)
                {
                    body.attackIsDown = false;
                }
            }
            else
            {
                weaponAIProfile = null;
            }
            this.state = CreatureAIState.Pursuing;
            // For example, a random 2.5 becomes 1.95 with a tell, then 2.34 with a
            // restDurationMultiplier of 1.2.
            float duration = this.game.seedFactory_generic.GetRandomFloat(minPauseDurationAfterAttacking, maxPauseDurationAfterAttacking);

            if (tell)
            {
                duration -= 0.55f; // Fade duration of tell.
            }

            if (weaponAIProfile)
            {
                duration *= weaponAIProfile.restDurationMultiplier;
            }

            this.restTimer.SetNewDuration(duration);
        }
        private void DoAStarNavigation()
        {
            // When the path job finishes, following restarts at the first node of the new path.
            if (this.waitingForPathingJob  &&  this.pathingJob.IsDone)
            {
                this.waitingForPathingJob = false;
                this.nextNodeIndex = 0;
                this.targetPosition = this.pathingJob.GetNodeWorldPosition(this.nextNodeIndex);
            }

            bool isNavigatingToParentCreature = this.IsNavigatingToParentCreature;
            // A minion heading to its parent still watches for player creatures and exclaims when
            // it sees one.
            if (isNavigatingToParentCreature  &&  this.CanSeeEnemyCreature(Check.FrontAndBehind))
            {
                this.Exclaim();
            }
            else if (this.waitingForPathingJob)
            {
                return;
            }


            bool isNavigatingToSpecificPoint = this.IsNavigatingToSpecificPoint;
            // Nothing happens when parentCreature is null and the goal is not a specific point.
            if (this.creature.parentCreature  || isNavigatingToSpecificPoint)
            {
                Vector2 thisCenterPointPosition = this.creature.body.centerPoint.position;
                Vector2 parentCenterPointPosition;
                if (isNavigatingToParentCreature)
                {
                    parentCenterPointPosition = this.creature.parentCreature.body.centerPoint.position;
                }
                else
                {
                    parentCenterPointPosition = this.specificPoint_transform ? (Vector2)this.specificPoint_transform.position : this.specificPoint_worldPosition;
                }

                // A path counts as present only when the job exists and still holds nodes;
                // arriving or reaching the last node clears them.
                bool hasAStarPath = (this.pathingJob != null  &&  this.pathingJob.bestPath.Count > 0);
                float parentDistance = Vector2.Distance(thisCenterPointPosition, parentCenterPointPosition);
                // Arrival radius is 0.5 for a specific point; for a parent it is 1.4 with a path,
                // or 2.4 without one.
                float arrivedDistance;
                if (isNavigatingToSpecificPoint)
                {
                    arrivedDistance = 0.5f;
                }
                else
                {
                    arrivedDistance = hasAStarPath ? 1.4f : 2.4f;
                }
                // Arriving clears the path, so leaving the radius later triggers a new request.
                if (parentDistance <= arrivedDistance)
                {
                    if (hasAStarPath)
                    {
                        this.pathingJob.bestPath.Clear();
                    }
                    if (isNavigatingToSpecificPoint)
                    {
                        this.state = CreatureAIState.FINISHED_ReachedSpecificPoint;
                    }
                    return;
                }
                else if (parentDistance <= 2.0f)
                {
                    // Within 2 units but outside the arrival radius, the creature walks straight
                    // at the goal and drops the path. This only happens for specific points or
                    // when a path exists, because otherwise the 2.4 radius already covers it.
                    this.targetPosition = parentCenterPointPosition;
                    if (hasAStarPath)
                    {
                        this.pathingJob.bestPath.Clear();
                    }
                    this.MoveTowardsTargetPosition(thisCenterPointPosition);
                    return;
                }
                // A new request is made when the goal has moved 2.8 units since the last request,
                // or when there is no usable path. Both ends snap to grid positions first, and the
                // job itself sets waitingForPathingJob.
                if (Vector2.Distance(parentCenterPointPosition, this.parentCreaturePositionAtStartOfPathRequest) >= 2.8f  ||  this.pathingJob == null  || this.pathingJob.bestPath.Count == 0)
                {
                    if (this.pathingJob == null)
                    {
                        this.pathingJob = new Job_GetBestPath();
                    }
                    
                    {
                        Vector2 closestVector_toThis = Game.GetClosestVectorToPosition(thisCenterPointPosition);
                        Vector2 closestVector_toParent = Game.GetClosestVectorToPosition(parentCenterPointPosition);
                        this.parentCreaturePositionAtStartOfPathRequest = parentCenterPointPosition;
                        this.pathingJob.StartJob_GetBestPath(this.game.dungeonRoom.astarGrid, closestVector_toThis, closestVector_toParent, out this.waitingForPathingJob);
                    }
                    return;
                }

                int lastNodeIndex = this.pathingJob.bestPath.Count - 1;
                // Shortcut pass: every 0.25 seconds, a circle of radius 0.4 is cast from our
                // center to each later node, stopping at the first obstructed node and stepping
                // back one. For example, with next node 2, clear casts to 3 and 4 and a hit on 5,
                // nextNodeIndex becomes 4. If nothing is hit, the index ends one past the last
                // node and is clamped.
                if (nextNodeIndex < lastNodeIndex  &&  circleCastTimer.IsDone)
                {
                    circleCastTimer.SetNewDuration(0.25f);
                    int index = this.nextNodeIndex + 1;
                    for (; index <= lastNodeIndex; ++index)
                    {
                        Vector2 targetNodePosition = this.pathingJob.GetNodeWorldPosition(index);
                        const float castRadius_forEnemies = 0.4f;
                        Vector2 direction = (targetNodePosition - thisCenterPointPosition).normalized;
                        float distance = Vector2.Distance(targetNodePosition, thisCenterPointPosition);
                        int layerMask = 256;
                        if (Physics2D.CircleCastNonAlloc(thisCenterPointPosition, castRadius_forEnemies, direction, this.game.nonAllocRaycastHits_single, distance, layerMask) > 0)
                        {
                            --index;
                            break;
                        }
                    }

                    if (index > this.nextNodeIndex)
                    {
                        this.nextNodeIndex = index;
                        if (this.nextNodeIndex > lastNodeIndex)
                        {
                            this.nextNodeIndex = lastNodeIndex;
                        }
                        this.targetPosition = this.pathingJob.GetNodeWorldPosition(this.nextNodeIndex);
                    }
                }

                const float MIN_DISTANCE_TO_GO_TO_NEXT_NODE = 0.48f;

                bool move = true;

                // Within 0.48 of the node, the creature advances to the next one. Passing the last
                // node clears the path and stops movement, which leads to a new request next frame
                // unless the creature has already arrived.
                if (Vector2.Distance(thisCenterPointPosition, this.targetPosition) <= MIN_DISTANCE_TO_GO_TO_NEXT_NODE)
                {
                    this.nextNodeIndex++;
                    if (this.nextNodeIndex > lastNodeIndex)
                    {
                        this.nextNodeIndex = lastNodeIndex;
                        this.pathingJob.bestPath.Clear();
                        move = false;
                    }
                    else
                    {
                        this.targetPosition = this.pathingJob.GetNodeWorldPosition(this.nextNodeIndex);
                    }
                }
                if (move)
                {
                    this.MoveTowardsTargetPosition(thisCenterPointPosition);
                }
            }
        }
        /// <summary>
        /// The creature turns first, and only walks once the flip has been finished for 0.1 seconds
        /// and nothing solid is in front. An x difference under 0.2 causes neither.
        /// </summary>
        private void MoveTowardsTargetPosition(Vector2 creatureBodyCenterPointPosition)
        {
            float ourX = creatureBodyCenterPointPosition.x;
            float distanceX = Mathf.Abs(this.targetPosition.x - ourX);
            CreatureBody body = this.creature.body;
            if (distanceX >= 0.2f)
            {
                var flipper = body.flipper;
                if (this.targetPosition.x > ourX)
                {
                    if (!body.IsFacingEast)
                    {
                        flipper.FlipEast(0.15f);
                    }
                    else if (!flipper.IsFlipping  &&  this.time.time >= flipper.timeFinishedFlipping + 0.1f  &&  !body.HasBlockOrTrapInFront)
                    {
                        body.pendingMovementDirection = Direction.East;
                    }
                }
                else if (this.targetPosition.x < ourX)
                {
                    if (!body.IsFacingWest)
                    {
                        flipper.FlipWest(0.15f);
                    }
                    else if (!flipper.IsFlipping  &&  this.time.time >= flipper.timeFinishedFlipping + 0.1f  &&  !body.HasBlockOrTrapInFront)
                    {
                        body.pendingMovementDirection = Direction.West;
                    }
                }
            }

            // Jumps when the target is more than 1.6 above our transform, the point 2 above our
            // center has no collider on the given layer mask, and the 0.45-second jump cooldown
            // has ended.
            if (this.astarTimer.IsDone  &&  body.transform.position.y + 1.6f < this.targetPosition.y  &&  Physics2D.OverlapPointNonAlloc(new Vector2(ourX, creatureBodyCenterPointPosition.y + 2.0f), this.game.nonAllocColliders, 256) == 0)
            {
                body.SetJumpTrue();
                this.astarTimer.SetNewDuration(0.45f);
            }
        }
        /// <summary>
        /// Stand-still fallback for pursuers this device controls. A frame with no visible player
        /// and no movement since the Pursuing step starts a random countdown of 1.5 to 1.9 seconds;
        /// when it ends, the creature returns to its idle state. Any movement or sighting resets
        /// the countdown, and Unity's Vector2 equality tolerates tiny differences.
        /// </summary>
        private void LateUpdate()
        {
            if (this.state == CreatureAIState.Pursuing  &&  this.creature.IsControlledByDevice)
            {
                if (!this.visiblePlayerCreature  &&  (Vector2)this.creature.body.transform.position == this.positionAtStartOfFrame)
                {
                    if (!this.fallbackAbortPursuingTimer.HasDuration)
                    {
                        float delayDuration = this.game.seedFactory_generic.GetRandomFloat(PATROL_AGAIN_MIN_DELAY, PATROL_AGAIN_MAX_DELAY);
                        this.fallbackAbortPursuingTimer.SetNewDuration(delayDuration);
                    }
                    else
                    {
                        if (this.fallbackAbortPursuingTimer.IsDone)
                        {
                            BeginPatrollingOrFollowing();
                        }
                        else
                        {
                            // Do nothing, just keep waiting.
                        }
                    }
                }
                else
                {
                    this.fallbackAbortPursuingTimer.Reset();
                }
            }
        }
    }
}
