/*
 * Drives a creature's physical body each frame: it turns per-frame input flags (jump, attack,
 * interact, quick heal) and the creature's current state into movement, jumping, debuff upkeep,
 * landing effects, gib pickup and interactable selection. Update consumes those flags, and
 * LateUpdate clears them together with the cached grounded and puddle results, so inputs set for a
 * frame are used once. The many sensing properties probe the world with Physics2D overlaps and
 * linecasts into shared non-allocating buffers on the game object, or count blocks and traps at
 * points. Online, jumps, exclamations and movement-direction changes are sent to other devices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Derives from InteractableObject, so another creature can interact with a body directly; only
	/// Kitten bodies react to that.
	/// </summary>
	public class CreatureBody : InteractableObject
	{
		/// <summary>
		/// Horizontal distance GetFreeBellyPositionInFrontOrBack tests on each side of a target
		/// centre.
		/// </summary>
		public const float BellyOffset = 1.0f;
		/// <summary>
		/// Vertical velocity Jump starts from before the shield or minion multipliers are applied.
		/// </summary>
		const float BaseJumpForce = 9.4f;
		/// <summary>
		/// Starting value of MovementSpeed before the rank, alterant, item and other multipliers.
		/// </summary>
		const float BaseMovementSpeed = 4.12f;
		
		[Header ("CreatureBody")]
		public CreatureBodyID id;
		public BloodType bloodType;
		public bool canBeChosenDuringGameSetup;
		public bool canBeChosenForRandomEnemyScramble;
		
		public bool canBeSpecialDarkCreature;
		
		public CreatureBodyProfile profile;
		public Rigidbody2D thisRigidbody;

		[Header ("Name Label")]
		public Transform nameLabelPoint;
		public CreatureNameLabel currentNameLabel;
		
		[Header ("World Position Fixer – Extra Points")]
		public Transform[] positionFixer_extraPoints;
		
		[Header ("Throat")]
		public Throat throat;

		[Header ("Head Sprite Renderer - for use with neck's rotation enforcer")]
		public SpriteRenderer headRenderer;

		[Header ("Back Wall Clearance Point")]
		public Transform backWallClearancePoint;
		
		[Header ("Eyes")]
		public Transform eyePoint;
		
		[Header ("Squisher")]
		public Squisher squisher;
		
		[Header ("Kitten?")]
		public Kitten kitten;
		
		[Header ("Kitten Blessing Interactable")]
		public Interactable kittenBlessingInteractable;
		
		[Header ("Creature Colliders")]
		[SerializeField] private CreatureCollider[] creatureColliders;

		[Header ("More Stuff")]
		public SpriteHitFlasher spriteHitFlasher;
		public Flipper flipper;
		public Spinner spinner;
		public Transform zeroPoint;
		public Shaker shaker;
		public Transform wallCheckPoint;
		public Transform floorCheckPoint;
		public MovementSpeedRank movementSpeedRank;
		public Transform projectileSpawnPoint;
		public Transform bowSpawnPoint;
		public Transform groundedCheckPoint;
		public CreatureBodyHopper hopper;
		public Transform centerPoint;
		public Transform shieldPointFront;
		public Transform shieldPointBack;
		public Transform soulGroupPoint;
		public VoiceBox voiceBox;
		
		[Header ("Fake Circles For Global Particles")]
		public CircleCollider2D[] fakeCirclesForGlobalParticles = new CircleCollider2D[0];
		
		/// <summary>
		/// Indicators held here are returned to their pools when the parent creature goes back to
		/// its pool.
		/// </summary>
		public Dictionary<StatusIndicatorID, StatusIndicator> statusIndicators = new Dictionary<StatusIndicatorID, StatusIndicator>();

		[Header ("Landing Lerpers")]
		public Updater landingLerperUpdater;
		public LocalPositionLerper bodyLandingLerper;
		public LocalPositionLerper neckLandingLerper;

		[Header ("Zaerie Corpse")]
		public ZaerieCorpse zaerieCorpse;
		
		[Header ("Custom Weapon Point")]
		public Transform customWeaponPoint;
		
		[Header ("Zaerie Arm")]
		public ZaerieArm zaerieArm;
		
		[Header ("Tell")]
		public CreatureTell tell;
		public CreatureTellProfile tellProfile;
		
		[Header ("Bloat")]
		public BloatModule bloatModule;
		
		[Header ("Poison Particles")]
		public ParticleSystem poisonParticles_local;
		public ParticleSystem poisonParticles_world_behind;
		public ParticleSystem poisonParticles_world_shiny;
		
		[Header ("Temporary Item Point")]
		public Transform temporaryItemPoint;
		
		[Header ("Assigned @ Runtime")]
		public List<Debuff> debuffsToRemove = new List<Debuff>();
		/// <summary>
		/// Queued debuff data that AddPendingDebuffs applies to the creature struct during Update.
		/// </summary>
		public List<PendingDebuffData> debuffsToAdd = new List<PendingDebuffData>();
		
		[Header ("Visibility Sprites")]
		public List<SpriteRenderer> visiblitySpriteRenderers = new List<SpriteRenderer>();
		
		[Header ("Elite Healthbar")]
		public EliteHealthbar eliteHealthbar;
		
		[Header ("Boss")]
		public Boss boss;
		
		[Header ("Assigned @ Runtime")]
		public Creature creature;
		public CreaturePrefab prefab;
		public CreatureReviveTrigger reviveTrigger;
		
		[Header ("Teleport Trail")]
		public TeleportTrail teleportTrail;
		
		[Header ("Velocity/Landing")]
		public Vector2 previousVelocity;
		
		[Header ("Exclamation")]
		public Transform exclamationPoint;
		public CreatureExclamation exclamation;
		public SoundEffect exclaimSoundEffect;
		
		[Header ("Weapon Stuff")]
		public Transform fireballSpawnPoint;
		public Transform axeUpPoint;
		public Transform axeDownPoint;
		public Transform flailPoint;

		[Header ("Scythe Stuff")]
		public Transform scythe_idlePoint;
		public Transform scythe_upPoint;
		public Transform scythe_downPoint;
		
		[Header ("Staff Stuff")]
		public Transform staff_idlePoint;
		public Transform staff_upPoint;
		public Transform staff_downPoint;
		
		[Header ("Waddler")]
		public Waddler waddler;
		
		[Header ("Neck")]
		public NeckRotator neckRotator;
		
		[Header ("Drinking Potion")]
		public Transform drinkingPotionMouthPoint;
		public PotionObject potionObject;
		
		[Header ("Bools")]
		public bool wasGroundedPreviousFrame;
		/// <summary>
		/// Refreshed in Update and cleared in LateUpdate, so it holds only during the frame it was
		/// set.
		/// </summary>
		public bool isGrounded;
		/// <summary>
		/// Lets IsStandingOnPuddle run its overlap query at most once per frame; LateUpdate resets
		/// it along with puddleBeingStoodOn.
		/// </summary>
		public bool checkedForStandingOnPuddleThisFrame;
		public Puddle puddleBeingStoodOn;
		/// <summary>
		/// Copied into the creature struct's movementDirection in Update whenever the creature can
		/// move.
		/// </summary>
		public Direction pendingMovementDirection;
		
		[Header ("Network Jump Stuff")]
		public bool jump_receivedFromNetwork;
		public Vector2 jump_receivedFromNetwork_velocity;
		public Vector2 jump_receivedFromNetwork_worldPosition;
		
		/// <summary>
		/// Set through SetJumpTrue, read in Update, and cleared by Jump and again in LateUpdate.
		/// </summary>
		[SerializeField] bool jump;
		public bool attackIsDown;
		public bool network_attackIsDown;
		public bool attackAgain;
		public bool attackIsHeld;
		public bool network_attackIsHeld;

		public bool interact;
		
		public bool quickHealIsDown;
		
		[Header ("Interactable")]
		public Interactable currentInteractable;
		/// <summary>
		/// Created on first access through the MagnetismPuller property.
		/// </summary>
		MagnetismPuller magnetismPuller;
		
		[Header ("Assigned @ Runtime - KatanaTeleport / Fixer stuff")]
		public bool katana_teleportedThisFrame;
		public float katana_facePositionX;

		public CreatureCollider MainCreatureCollider
		{
			// The first configured collider is treated as the main one.
			get { return creatureColliders[0]; }
		}

		public CreatureCollider[] CreatureColliders
		{
			get { return creatureColliders; }
		}
		
		public bool IsKitten => id == CreatureBodyID.Kitten;

		/// <summary>
		/// Spawns a cosmetic object at the centre point, parented to this body.
		/// </summary>
		void Start ()
		{
			// Just Cosmetic
			Instantiate(db.cosmeticChainPusher, centerPoint.position, Quaternion.identity, transform);
		}

		/// <summary>
		/// Returns the pooled helpers attached to the body, which are the name label, the
		/// exclamation and the status indicators.
		/// </summary>
		public void OnParentCreatureReturnedToPool ()
		{
			if (currentNameLabel)
			{
				currentNameLabel.ReturnCreatureNameLabelToPool();
			}

			if (exclamation)
			{
				exclamation.ReturnToPool();
			}

			ReturnStatusIndicatorsToPools();
		}

		/// <summary>
		/// Keys are copied into a reusable list first, then each indicator is returned to its pool.
		/// </summary>
		void ReturnStatusIndicatorsToPools ()
		{
			// Nothing to return, so the shared list is not touched.
			if (statusIndicators.Count <= 0) return;
			
			List<StatusIndicatorID> toRemove = db.statusIndicatorIDsToRemove;
			
			foreach (var keyValuePair in statusIndicators)
			{
				// queue it up to remove since we don't want to remove while iterating
				StatusIndicatorID statusIndicatorID = keyValuePair.Key;
				toRemove.Add(statusIndicatorID);
			}

			foreach (var statusIndicatorID in toRemove)
			{
				statusIndicators[statusIndicatorID].ReturnToPool();
			}
			
			// The reusable list is cleared so the next user starts with it empty.
			toRemove.Clear();
		}
		
		
		
		/// <summary>
		/// True when a zaerieArm reference is assigned, using Unity's object-to-bool conversion.
		/// </summary>
		public bool IsZaerie => zaerieArm;

		/// <summary>
		/// Checks for an existing puller without creating one, unlike the MagnetismPuller property.
		/// </summary>
		public bool HasMagnetismPuller => magnetismPuller != null;

		/// <summary>
		/// Lazily instantiates the puller under centerPoint on first access and returns the same
		/// instance afterwards.
		/// </summary>
		public MagnetismPuller MagnetismPuller
		{
			get
			{
				if (!magnetismPuller)
				{
					magnetismPuller = Instantiate(db.magnetismPuller, centerPoint, false);
				}
				
				return magnetismPuller;
			}
		}

		public bool JumpValue => jump;

		/// <summary>
		/// Requests a jump for this frame; Update performs it only if the creature state allows
		/// jumping or scythe use.
		/// </summary>
		public void SetJumpTrue ()
		{
			jump = true;
		}

		/// <summary>
		/// Puts the label straight above the centre point at the distance of nameLabelPoint, so a
		/// sideways offset becomes height; centre (2,1) and label point (2.6,1.8) give distance 1.0
		/// and position (2,2).
		/// </summary>
		public Vector2 NameLabelWorldPosition
		{
			get
			{
				Vector2 cp = centerPoint.position;
				float h = Vector2.Distance(cp, nameLabelPoint.position);
				return new Vector2(cp.x, cp.y + h);
			}
		}
		


		public bool IsBloat => id == CreatureBodyID.Bloat;

		public bool IsSmall => profile.isSmall;

        public CreatureBody Prefab => db.GetCreatureBodyByID(id);

		/// <summary>
		/// Creates at most one revive trigger, centred on centerPoint and linked to this creature;
		/// a second call logs an error and returns.
		/// </summary>
		public void InstantiateReviveTrigger ()
		{
			if (reviveTrigger)
			{
				Debug.LogError("ERROR: reviveTrigger already exists for " + gameObject.name, gameObject);
				return;
			}

			reviveTrigger = Instantiate(db2.prefab_creatureReviveTrigger, centerPoint);
			reviveTrigger.transform.localPosition = Vector3.zero;
			reviveTrigger.creatureToRevive = creature;
			reviveTrigger.OnInstantiated();
		}

		/// <summary>
		/// Casts horizontally by xOffset from the centre point against layer mask 256, then from
		/// just below the feet against creatures, and returns the shortest hit distance from either
		/// cast; a negative xOffset casts west.
		/// </summary>
		public float DistanceToBlock (float xOffset)
		{
			RaycastHit2D[] results = game.nonAllocRaycastHits;
			
			Vector2 from = centerPoint.position;
			Vector2 to = from.PlusX(xOffset);
			
			int numHit = Physics2D.LinecastNonAlloc(from, to, results, 256);
			
			// -1 means nothing hit; it stays the result if neither cast finds anything.
			float shortestDistance = -1f;
			
			for (int i = 0; i < numHit; i++)
			{
				RaycastHit2D hit = results[i];
				float h = Vector2.Distance(from, hit.point);
				if (shortestDistance < 0f || h < shortestDistance)
				{
					shortestDistance = h;
				}
			}

            //	Check for blocker creatures
            from = PositionForStandingOnCreatureCheck;
            to = from.PlusX(xOffset);
            // The second cast starts from its own origin, so its distances are measured from below
            // the feet rather than from the centre.
            numHit = Physics2D.LinecastNonAlloc(from, to, results, (int)LayerMaskIndex.Creature);

            for (int i = 0; i < numHit; i++)
            {
                RaycastHit2D hit = results[i];
                float h = Vector2.Distance(from, hit.point);
                if (shortestDistance < 0f || h < shortestDistance)
                {
                    shortestDistance = h;
                }
            }

            return shortestDistance;
		}

		/// <summary>
		/// Checks the point BellyOffset east of the target first, then west; with target (5,3) it
		/// tries (6,3) then (4,3), and fails with Vector2.zero if both contain blocks or traps.
		/// </summary>
		public static void GetFreeBellyPositionInFrontOrBack (Vector2 targetCenter, out bool success, out Vector2 freePosition)
		{
			Game g = Game.Global;
			Vector2 a = targetCenter.PlusX(BellyOffset);
			
			if (g.TotalBlocksOrTrapsOnPoint(a) == 0)
			{
				success = true;
				freePosition = a;
				return;	
			}
			
			Vector2 b = targetCenter.PlusX(-BellyOffset);
			
			if (g.TotalBlocksOrTrapsOnPoint(b) == 0)
			{
				success = true;
				freePosition = b;
				return;	
			}
			
			success = false;
			freePosition = Vector2.zero;
		}

		/// <summary>
		/// True when any collider in mask 65792 overlaps the wall check point.
		/// </summary>
		public bool HasBlockOrTrapInFront =>
			Physics2D.OverlapPointNonAlloc(wallCheckPoint.transform.position, game.nonAllocColliders, 65792) >
			0;
	

		/// <summary>
		/// Needs two clear paths from the centre: a diagonal to the back wall clearance point's x
		/// three units up, then straight up three units; a flip in progress also blocks the jump.
		/// </summary>
		public bool HasRoomToJump
		{
			get
			{
				// Don't allow creature to jump if they're in a flip
				if (flipper.IsFlipping) return false;
				
				Vector2 s = centerPoint.position;
				Vector2 b = new Vector2(backWallClearancePoint.position.x, s.y + 3f);

				if (game.TotalBlocksAndTrapsInPath(s, b) > 0)
				{
					return false;
				}

				// Reuses the same target height, moving it directly above the centre for the
				// vertical check.
				b.x = s.x;
				return game.TotalBlocksAndTrapsInPath(s, b) == 0;
			}
		}

		/// <summary>
		/// Airborne and no block two units below the centre; grounded bodies never count as over a
		/// chasm.
		/// </summary>
		public bool IsOverChasm
		{
			get
			{
				if (IsGrounded)
				{
					return false;
				}

				Vector2 a = centerPoint.position;
				a.y -= 2f;
				return game.TotalBlocksOnPoint(a) == 0;
			}
		}

		/// <summary>
		/// A vertical linecast from the wall check point to eye height, so any solid blocker
		/// between foot and eye level in front counts.
		/// </summary>
		public bool IsFacingSomethingSolid
		{
			get
			{
			    int solidBlockersLayerMask = 67328;

				Vector2 from = wallCheckPoint.position;
				Vector2 to = new Vector2(from.x, eyePoint.position.y);
				return Physics2D.LinecastNonAlloc(from, to, game.nonAllocRaycastHits, solidBlockersLayerMask) > 0;
			}
		}

		/// <summary>
		/// No block at the floor check point itself.
		/// </summary>
		public bool IsAboutToWalkOffLedge_TightCheck => game.TotalBlocksOnPoint(floorCheckPoint.position) == 0;

		/// <summary>
		/// Looks one unit further out than the tight check, in the facing direction.
		/// </summary>
		public bool IsAboutToWalkOffLedge_LooseCheck
		{
			get
			{
				Vector2 p = floorCheckPoint.position;
				p.x += IsFacingWest ? -1f : 1f;
		
				return game.TotalBlocksOnPoint(p) == 0;
			}
		}

		public bool IsAlmostOnLedge
		{
			get
			{
				// return true if the creature is almost on a ledge, that is:
				// it's not grounded
				if (IsGrounded) return false;
				
				// AND
				// it has no blockers/traps in front of them
				if (HasBlockOrTrapInFront) return false;

				// BUT
				// if it had a couple steps forward (either facewest or facingeast), there WOULD BE blockers/traps below
				float pointX = floorCheckPoint.position.x + (IsFacingWest ? -1f : 1f);
				// Height comes from the body's transform, not the floor check point.
				float pointY = transform.position.y;
				
				// point in front of creature
				Vector2 pointA = new Vector2(pointX, pointY);
				
				// point a couple steps in front of creature
				Vector2 pointB = new Vector2(pointX, pointY - 1.5f);

				// The path runs from transform height down 1.5 units at one step past the floor
				// check point, so ground up to 1.5 below that step makes this true.
				return game.TotalBlocksInPath(pointA, pointB) > 0;
			}
		}

		/// <summary>
		/// Tries 1.5 units left of the centre first, then 1.5 right, returning the first spot that
		/// is free of blocks and traps with a block 1.5 units below it.
		/// </summary>
		public void GetNearbyLedgeGroundPoint(out bool success, out Vector2 groundPoint)
		{
			float dist = 1.5f;
			Vector2 centerPointPosition = centerPoint.position;
			
			{
				float pointAX = centerPointPosition.x - dist;
				float pointAY = centerPointPosition.y;

				float pointBX = pointAX;
				float pointBY = pointAY - dist;

				Vector2 pointA = new Vector2(pointAX, pointAY);
				Vector2 pointB = new Vector2(pointBX, pointBY);
				
				// does air exist at pointA, but block OR trap exists at pointB?
				if (game.TotalBlocksOrTrapsOnPoint(pointA) == 0)
				{
					// Only blocks count as ground under the spot; a trap there is not enough.
					if (game.TotalBlocksOnPoint(pointB) > 0)
					{
						success = true;
						groundPoint = pointA;
						return;	
					}
				}
			}
			{
				// we didn't return yet? Let's check to the right.

				float pointAX = centerPointPosition.x + dist;
				float pointAY = centerPointPosition.y;

				float pointBX = pointAX;
				float pointBY = pointAY - dist;

				Vector2 pointA = new Vector2(pointAX, pointAY);
				Vector2 pointB = new Vector2(pointBX, pointBY);
				// does air exist at pointA, but block OR trap exists at pointB?
				if (game.TotalBlocksOrTrapsOnPoint(pointA) == 0)
				{
					if (game.TotalBlocksOnPoint(pointB) > 0)
					{
						success = true;
						groundPoint = pointA;
						return;	
					}
				}
			}

			// Both sides failed, so the ground point is left at its default.
			success = false;
			groundPoint = default;
		}
		
		/// <summary>
		/// East when facing west, and also when the flip scale is exactly zero.
		/// </summary>
		public Direction CurrentOppositeDirection => IsFacingEast ? Direction.West : Direction.East;

		/// <summary>
		/// Mirrors the x offset when facing west; offset (2,1) from a body at (10,0) gives (12,1)
		/// facing east and (8,1) facing west.
		/// </summary>
		public Vector2 GetWorldPositionInFrontOfBody (Vector2 worldOffset)
		{
			Vector2 ownPosition = transform.position;

			float x = IsFacingEast ? worldOffset.x : -worldOffset.x;
			
			return ownPosition.Plus(x, worldOffset.y);
		}

		public override string Name => profile.languageString_bodyName.LocalisedString;

		/// <summary>
		/// Every body offers the same rescue action text, whatever its type.
		/// </summary>
		public override string GetInteractableActionStringForCreature (Creature creature)
		{
			return GetString("COMMON_Rescue");
		}

		/// <summary>
		/// Only a kitten reacts: the rescuer's kitten count goes up and the kitten's creature is
		/// returned to its pool without further effect on other bodies.
		/// </summary>
		public override void OnCreaturePressedActionToInteract (Creature otherCreature)
		{
			if (id == CreatureBodyID.Kitten)
			{
				otherCreature.IncreaseKittensRescued(1);
				creature.ReturnCreatureToPool(false);
			}
		}

		/// <summary>
		/// Chooses one fake circle with the generic seed factory and returns a random point inside
		/// it, scaled by the circle's radius and its transform's x scale; with no circles it
		/// returns Vector2.zero.
		/// </summary>
		public Vector2 RandomPositionWithinFakeCircles
		{
			get
			{
				int totalFakeCircles = fakeCirclesForGlobalParticles.Length;
				
				if (totalFakeCircles > 0)
				{
					SeedFactory sf = game.seedFactory_generic;
					CircleCollider2D c = fakeCirclesForGlobalParticles[sf.GetRandomInt(0, totalFakeCircles)];
					Transform t = c.transform;
					Vector3 pos = t.position;
					// Only lossyScale.x is used, so circles are assumed to be scaled evenly on
					// both axes.
					return pos.Plus(sf.GetRandomPointInsideCircle() * c.radius * t.lossyScale.x);
				}

				return Vector2.zero;
			}
		}
		
		public string LocalisedName => profile.languageString_bodyName.LocalisedString;

		/// <summary>
		/// Registers both landing lerpers with their updater when a body lerper exists, so
		/// neckLandingLerper is expected alongside it.
		/// </summary>
		void Awake ()
		{
			if (bodyLandingLerper)
			{
				List<IUpdatable> updatables = landingLerperUpdater.updatables;
				updatables.Add(bodyLandingLerper);
				updatables.Add(neckLandingLerper);
			}

			// The profile decides whether a WorldObjectPositionFixer component is added at
			// runtime.
			if (profile.attachPositionFixer)
			{
				var fixer = gameObject.AddComponent<WorldObjectPositionFixer>();
				fixer.InitFixer(transform, this);
			}
		}

		/// <summary>
		/// The first read in a frame queries mask 8192 at the body's position and caches the
		/// result; later reads in that frame return the cached puddle.
		/// </summary>
		public bool IsStandingOnPuddle
		{
			get
			{
				if (!checkedForStandingOnPuddleThisFrame)
				{
					checkedForStandingOnPuddleThisFrame = true;
					Collider2D[] buffer = game.nonAllocColliders;
					if (Physics2D.OverlapPointNonAlloc(transform.position, buffer, 8192) > 0)
					{
						// If the overlapped collider has no Puddle component, the cache is empty
						// and later reads this frame return false even though this read returned
						// true.
						puddleBeingStoodOn = buffer[0].GetComponent<Puddle>();
						return true;
					}
				}

				if (!puddleBeingStoodOn) return false;
				
				return true;
			}
		}

		/// <summary>
		/// True when a creature collider just under the feet belongs to the faction opposing this
		/// creature's.
		/// </summary>
		public bool IsStandingOnEnemy
		{
			get
			{
				Collider2D[] buffer = game.nonAllocColliders;
				int buffercount = Physics2D.OverlapPointNonAlloc(PositionForStandingOnCreatureCheck, buffer, (int)LayerMaskIndex.Creature);
				
				if (buffercount > 0)
				{
					Faction opposingFaction = creature.Faction.OpposingFaction;

					for (int i = 0; i < buffercount; i++)
					{
						Collider2D c = buffer[i];
						if (c.GetComponent<CreatureCollider>().creatureBody.creature.Faction == opposingFaction)
						{
							return true;
						}
					}
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// Any creature collider under the feet that belongs to another body counts, whatever its
		/// faction; this body's own colliders are skipped.
		/// </summary>
		public bool IsStandingOnCreature
		{
			get
			{
				Collider2D[] buffer = game.nonAllocColliders;
				int buffercount = Physics2D.OverlapPointNonAlloc(PositionForStandingOnCreatureCheck, buffer, (int)LayerMaskIndex.Creature);

				for (int i = 0; i < buffercount; i++)
				{
					Collider2D c = buffer[i];
					CreatureCollider cc = c.GetComponent<CreatureCollider>();
					if (cc.creatureBody != this) return true;
				}
				
				return false;
			}
		}

		/// <summary>
		/// Point 0.1 below the grounded check point, shared by the standing-on checks and the
		/// creature cast in DistanceToBlock.
		/// </summary>
		Vector2 PositionForStandingOnCreatureCheck
		{
			get
			{
				Vector2 v = groundedCheckPoint.position;
				v.y -= 0.1f;
				return v;
			}
		}
		
		/// <summary>
		/// Fails if any visibility sprite is off camera, if more than two sprite-position hits on
		/// UI obstructor rects occur, if the centre point is under any obstructor rect, or if the
		/// centre is within the default margin of the screen edge.
		/// </summary>
		public bool IsCompletelyVisible
		{
			get
			{
				int SPRITE_RENDERER_COUNT = visiblitySpriteRenderers.Count;

				for (int i = 0; i < SPRITE_RENDERER_COUNT; i++)
				{
					if (!visiblitySpriteRenderers[i].isVisible) return false;
				}

				// Counts hits across all sprites and rects, so one sprite inside two overlapping
				// rects adds two.
				byte obstructedCountSprite = 0;
				Camera cam = game.MainUnityCamera;
				for (int i = 0; i < SPRITE_RENDERER_COUNT; i++)
				{
					Vector2 p = cam.WorldToScreenPoint(visiblitySpriteRenderers[i].transform.position);
					int totalRects = game.uiObstructorTracker.pixelSimpleRects.Count;
					for (int j = 0; j < totalRects; j++)
					{
						SimpleRect r = game.uiObstructorTracker.pixelSimpleRects[j];
						if (p.IsInsideVectors(r.bottomLeft, r.topRight))
						{
							obstructedCountSprite++;

							// The third hit fails the check; two sprites each under a single rect
							// still pass.
							if (obstructedCountSprite > 2)
							{
								return false;
							}
						}
					}
				}
				
				// The centre point has no tolerance, so a single covering rect fails it.
				Vector2 centerPointPos = cam.WorldToScreenPoint(centerPoint.position);
				for (int i = 0; i < game.uiObstructorTracker.pixelSimpleRects.Count; i++)
				{
					SimpleRect r = game.uiObstructorTracker.pixelSimpleRects[i];
					if (centerPointPos.IsInsideVectors(r.bottomLeft, r.topRight))
					{
						return false;
					}
				}
				
				return IsWithinScreenMargin(CreatureBody.DefaultPixelMargin, CreatureBodyMarginCheckType.CenterPoint);
			}
		}
		
		const float DefaultPixelMargin = 40f;

		/// <summary>
		/// The margin is scaled by the UI scale option; 40 pixels at 1.5 gives 60, so on a 1920 by
		/// 1080 screen x must lie in 60..1860 and y in 60..1020.
		/// </summary>
		public bool IsWithinScreenMargin(float _pixelMargin, CreatureBodyMarginCheckType marginCheckType)
		{
			Transform p = marginCheckType == CreatureBodyMarginCheckType.CenterPoint ? centerPoint : transform;
			Vector2 p2 = game.MainUnityCamera.WorldToScreenPoint(p.position);
			float pixelMargin = _pixelMargin * game.option_uiScale.UpscalePercentage;
			
			if (p2.x < pixelMargin || p2.x > Screen.width - pixelMargin || p2.y < pixelMargin || p2.y > Screen.height - pixelMargin) return false;
			
			return true;
		}

		/// <summary>
		/// Sets the flipper scale directly and resets its state so no flip animation runs; a target
		/// x equal to the flipper's x faces west.
		/// </summary>
		public void FacePositionXImmediately (float positionX)
		{
			float x = positionX > flipper.transform.position.x ? 1f : -1f;

			flipper.transform.localScale = new Vector3(x, 1f, 1f);
			flipper.state = FlipperState.Null;
			ExtensionMethods.DisableBehaviourIfNeeded(flipper);
		}

		/// <summary>
		/// Starts a timed flip of 0.15 seconds through the flipper.
		/// </summary>
		public void FlipTowardsPositionX(float positionX)
		{
			flipper.FlipTowardsPositionX(positionX, 0.15f);
		}

		/// <summary>
		/// Requires an eye point and a target; with Check.Front the target must also be in front,
		/// then the sight line must hit nothing in layer mask 256.
		/// </summary>
		public bool CanSeeTransform(Transform otherTransform, Check check)
		{
			if (eyePoint && otherTransform)
			{
				Vector2 otherPosition = otherTransform.position;
				if (check == Check.Front)
				{
					if (!IsFacingX(otherPosition.x)) return false;
				}
				
				int numHit = Physics2D.LinecastNonAlloc(eyePoint.position, otherPosition, game.nonAllocRaycastHits, 256);
				return numHit == 0;
			}
			
			return false;
		}

		/// <summary>
		/// Same idea as CanSeeTransform, but the sight line is tested against layer mask 65792.
		/// </summary>
		public bool CanSeePosition(Vector2 position, Check check)
		{
			if (eyePoint)
			{
				if (check == Check.Front)
				{
					if (!IsFacingX(position.x)) return false;
				}
				
				int numHit = Physics2D.LinecastNonAlloc(eyePoint.position, position, game.nonAllocRaycastHits, 65792);
				return numHit == 0;
			}
			
			return false;
		}

		/// <summary>
		/// Facing comes from the sign of the flipper's x scale; a zero scale counts as neither west
		/// nor east.
		/// </summary>
		public bool IsFacingWest => flipper.transform.localScale.x < 0f;

		public bool IsFacingEast => flipper.transform.localScale.x > 0f;

		/// <summary>
		/// A target at exactly the body's x counts as not faced.
		/// </summary>
		public bool IsFacingX (float x)
		{
			float my = transform.position.x;
		
			if (x > my)
			{
				return IsFacingEast;
			}
			if (x < my)
			{
				return IsFacingWest; 
			}
			return false;
		}

		/// <summary>
		/// A point ten units ahead of the centre in the facing direction.
		/// </summary>
		public Vector2 GenericPointInFrontOfBody
		{
			get
			{
				float x = IsFacingWest ? -10f : 10f;
				return centerPoint.position.Plus(x, 0f);
			}
		}

		/// <summary>
		/// A positive override in the creature struct wins outright; otherwise base speed is scaled
		/// by rank and alterants, halved by a raised shield (which skips item modifiers), cut by
		/// 0.55 for enemies or minions whose record player is off, and raised by a tell.
		/// </summary>
		public float MovementSpeed
		{
			get
			{
				CreatureStruct cs = creature.creatureStruct;
				
				// if a custom movement speed override is specified, serve that.
				float movementSpeedOverride = cs.movementSpeedOverride;
				if (movementSpeedOverride > 0f) return movementSpeedOverride;
				
				// With rank 1 and alterant factor 1 this gives 4.12; a raised shield makes it
				// 2.06, and an enemy with its record player off then gets 1.133.
				float a = BaseMovementSpeed * movementSpeedRank.movementSpeed
				          * cs.MovementSpeedAdjustmentFromAlterants;

				Shield currentShield = creature.instantiatedShield;
				if (currentShield && currentShield.IsRaised)
				{
					a *= 0.5f;
				}
				else
				{
					InventoryItem currentMainItem = creature.instantiatedMainInventoryItem;
					if (currentMainItem)
					{
						a *= currentMainItem.MovementSpeedAdjustment;
					}

					TemporaryItem currentTemporaryItem = creature.instantiatedTemporaryItem;
					if (currentTemporaryItem)
					{
						a *= currentTemporaryItem.speedModifier;
					}
				}
				
				if (!creature.recordPlayer.enabled && cs.IsEnemyOrMinion)
				{
					a *= 0.55f;
				}
				
				// tell
				if (tell && tell.IsShowing)
				{
					// The boost grows from 1 to 1.425 times as the tell glow timer progresses with
					// smoothstep easing.
					a *= Mathf.Lerp(1f, 1.425f, tell.glowTimer.PercentageDoneSmoothStep);
				}
				
				return a;
			}
		}

		/// <summary>
		/// When facing west, x in front gives West and anything else gives East; facing east is the
		/// mirror; a zero flip scale gives None.
		/// </summary>
		public Direction DirectionOfX(float x)
		{
			return IsFacingWest
				? IsFacingX(x)
					? Direction.West
					: Direction.East
				: IsFacingEast
					? IsFacingX(x)
						? Direction.East
						: Direction.West
					: Direction.None;
		}

		/// <summary>
		/// Skipped while an exclamation is still showing; a host or captain broadcasts it online,
		/// non-boss and non-flying creatures get a small upward hop, a bubble is created, and
		/// nearby allies without a visible player are asked to check for exclaiming too.
		/// </summary>
		public void Exclaim(Direction directionForNetworking)
		{
			// Don't exclaim if there's already one happening.
			if (exclamation) return;
			
			if (device.IsOnline && device.IsHostOrCaptain)
			{
				byte dir;
				// Without an explicit direction, the direction sent is the one currently faced.
				if (directionForNetworking == Direction.None)
				{
					dir = IsFacingWest ? (byte)Direction.West : (byte)Direction.East;
				}
				else
				{
					dir = (byte)directionForNetworking;
				}
				
				NetworkStruct_NetID_Byte_Vector2 n = new NetworkStruct_NetID_Byte_Vector2(creature.creatureStruct.netID,
					dir, transform.position);
				
				network.message_makeCreatureExclaim.SendToOthers(n);
			}

			// Bosses never get the upward hop.
			bool iShouldExclaim = !boss;
			if (iShouldExclaim)
			{
				CreaturePrefab creaturePrefab = creature.Prefab;
				if (creaturePrefab && creaturePrefab.fliesTowardsTarget)
				{
					// creature exclaims in midair on its own, so no need to make it jump.
					iShouldExclaim = false;
				}
			}
			
			if (iShouldExclaim)
			{
				// Adds 3.5 to the current vertical velocity rather than replacing it.
				Vector2 v = thisRigidbody.velocity;
				v.y += 3.5f;
				thisRigidbody.velocity = v;
			}

			exclamation = db.CreateNewCreatureExclamation();
			exclamation.creatureBody = this;
			// Create the exclamation bubble
			exclamation.DoExclamation();

			// Nearby enemies exclaim, too!
			float radius = 6f;
			Collider2D[] buffer = game.nonAllocColliders;
			// The six-unit search hits creature colliders, and the loop skips this creature and
			// those of other factions.
			int buffercount = Physics2D.OverlapCircleNonAlloc(centerPoint.position, radius, buffer, (int)LayerMaskIndex.Creature);
			
			for (int i = 0; i < buffercount; i++)
			{
				Creature c = buffer[i].GetComponent<CreatureCollider>().creatureBody.creature;
                if (c == creature) continue;
                if (c.Faction != creature.Faction) continue;
				CreatureAI ai = c.ai;
				// Allies that already see a player are left alone.
				if (ai.visiblePlayerCreature == null)
				{
					ai.nearbyEnemyExclaimer.QueueExclaimCheck();
				}
			}
		}

		/// <summary>
		/// Flips toward the direction when allowed, zeroes horizontal velocity, starts waddling,
		/// and for player bodies stops at walls; then it moves the transform by speed times delta
		/// time unless either foot-level probe point would land inside a block.
		/// </summary>
		void Move (Direction direction)
		{
			bool directionIsEast = direction == Direction.East;
			
			// Minions never flip here, and a raised shield or an item that forbids flipping also
			// prevents it.
			if (StillOkayToFlip(OkayToFlip))
			{
				if (directionIsEast)
				{
					// Flip easterly, but ONLY if flipper is on a 'null' state.
					flipper.FlipEast(0.15f);
				}
				else
				{
					// Flip westerly, but ONLY if flipper is on a 'null' state.
					flipper.FlipWest(0.15f);
				}
			}
	
			// Zero-ise x-velocity
			ResetXVelocity();

			// Start waddling, but only if they're NOT raising a shield
			Shield currentShield = creature.instantiatedShield;
			bool currentlyRaisingShield = currentShield && currentShield.IsRaised;
			// This is true whenever the shield is not raised, so with a raised shield the waddle
			// plays only when grounded or about to land.
			if (isGrounded || IsAboutToBeGrounded || !currentlyRaisingShield)
			{
				if (directionIsEast)
				{
					waddler.StartWaddlingEast();
				}
				else
				{
					waddler.StartWaddlingWest();
				}
			}

			// If this body is movable, check to see if we run into a wall before applying movement.
			if (CheckForWalls)
			{
				// Walking backwards with a raised shield skips the wall test, so the body can back
				// away from a wall it faces.
				if (currentlyRaisingShield && (directionIsEast ? IsFacingWest : IsFacingEast))
				{
					
				}
				
				// Stop if we run into an obstruction
				else if (WallIsBlockingHorizontalMovement(direction))
				{
					return;
				}
			}
			
			// Move based on time passed & assigned MovementSpeed
			Vector3 p = transform.position;
			// At speed 4.12 and a 0.02 second frame the body moves 0.0824 units.
			p.x += (directionIsEast ? MovementSpeed : -MovementSpeed) * time.deltaTime;
			
			// Final check; creatures can't walk into blocks
			float halfOffset = 0.15f;
			// Probes are 0.15 left and right and 0.15 up from the new position; a block at either
			// cancels the move for this frame.
			if (game.TotalBlocksOnPoint(p.Plus(-halfOffset, halfOffset)) == 0 && game.TotalBlocksOnPoint(p.Plus(halfOffset, halfOffset)) == 0)
			{
				transform.position = p;
			}
		}

		/// <summary>
		/// Casts from the front shield point, or the back one mid-flip, nudged 0.05 forward, up to
		/// eye height against mask 256.
		/// </summary>
		bool WallIsBlockingHorizontalMovement(Direction direction)
		{
			Vector2 from = flipper.IsFlipping ? shieldPointBack.position : shieldPointFront.position;
			from.x += IsFacingWest ? -0.05f : 0.05f;
			Vector2 to = new Vector2(from.x, eyePoint.position.y);
			int numHit = Physics2D.LinecastNonAlloc(from, to, game.nonAllocRaycastHits, 256);
			return numHit > 0;
		}

		/// <summary>
		/// Only narrows an existing permission: a raised shield refuses, otherwise an equipped main
		/// item's CreatureCanFlip decides.
		/// </summary>
		bool StillOkayToFlip(bool okayToFlip)
		{
			if (okayToFlip)
			{
				// Is this creature raising a shield? If so don't allow flip.
				Shield currentShield = creature.instantiatedShield;
				if (currentShield && currentShield.IsRaised) return false;

				// Is this creature equipped with an item? If so query for item preferences.
				InventoryItem currentMainItem = creature.instantiatedMainInventoryItem;

				return currentMainItem ? currentMainItem.CreatureCanFlip : okayToFlip;
			}

			return okayToFlip;
		}

		/// <summary>
		/// Writes the rigidbody only when horizontal velocity is non-zero.
		/// </summary>
		void ResetXVelocity ()
		{
			Vector2 v = thisRigidbody.velocity;
			if (v.x != 0f)
			{ 
				thisRigidbody.velocity = new Vector2(0f, v.y);
			}
		}

		/// <summary>
		/// Network jumps snap to the received position and velocity; local jumps set vertical
		/// velocity to 9.4, or 5.17 with a raised shield or 7.52 for minions. Sparks, dust and the
		/// visible-only sound follow, and only locally made jumps are sent to others.
		/// </summary>
		public void Jump()
		{
			// zero-ise jump value to prevent jump-spamming
			jump = false;

			CreatureStruct cs = creature.creatureStruct;
			InventoryItem mainItem = creature.instantiatedMainInventoryItem;
			Vector2 worldPosition;
			Vector2 velocity;
        
			// Players still spin on a received jump when the item allows it and no shield is
			// raised.
			if (jump_receivedFromNetwork)
			{
				worldPosition = jump_receivedFromNetwork_worldPosition;
				transform.position = worldPosition;
				velocity = jump_receivedFromNetwork_velocity;
                
				if (cs.BelongsToAPlayer && 
				    (!mainItem || mainItem.CreatureCanSpin))
				{
					Shield shield = creature.instantiatedShield;
					if (!shield || shield.IsLowered)
					{
						spinner.Spin();
					}
				}
			}
			else
			{
				worldPosition = transform.position;
				velocity = thisRigidbody.velocity;
			
				// Set jump velocity
				velocity.y = BaseJumpForce;
			
				// If raising a shield, reduce jump height
				Shield shield = creature.instantiatedShield;

				// Shield, minion and player checks are exclusive, so a player with a raised shield
				// neither spins nor records the jump.
				if (shield && shield.IsRaised)
				{
					velocity.y *= 0.55f;
				}
				else if (creature.IsMinion)
				{
					velocity.y *= 0.8f;
				}
				else if (cs.BelongsToAPlayer)
				{
					// Spin if main inventory item allows for it
					if (!mainItem || mainItem.CreatureCanSpin)
					{
						spinner.Spin();
					}

					if (cs.HasJournal)
					{
						cs.Journal.RecordEvent_Jumped(game.currentGameStruct.CurrentDungeonRoomStruct.RoomNumber);
					}
				}
			}

			// Emit jump sparks
			game.jumpSparks.EmitAtPosition(50, worldPosition);

			// Emit dust clouds
			game.EmitDustClouds(worldPosition, this);

			// Set final velocity
			thisRigidbody.velocity = velocity;

			// Play a jump sound effect if we can see it
			if (IsCompletelyVisible)
			{
				PlayJumpSound();
			}

			// ONLINE only: synchronise across network.
			if (device.IsOnline)
			{
				// Clearing the flag on a received jump, instead of sending, keeps the jump from
				// being sent back out.
				if (jump_receivedFromNetwork)
				{
					jump_receivedFromNetwork = false;
				}
				else
				{
					NetworkStruct_NetID_Vector2_Vector2 n = new NetworkStruct_NetID_Vector2_Vector2(cs.netID, worldPosition,
						velocity);
					network.message_makeCreatureJump.SendToOthers(n);
				}
			}
		}

		public void PlayJumpSound ()
		{
			profile.jumpSoundProfile.PlaySoundEffect();
		}

		/// <summary>
		/// Removes from the end so indices stay valid while the list shrinks.
		/// </summary>
		public void RemovePendingDebuffs()
		{
			while (debuffsToRemove.Count > 0)
			{
				int index = debuffsToRemove.Count - 1;
				Debuff debuff = debuffsToRemove[index];
				creature.creatureStruct.RemoveDebuff(debuff.DebuffID);
				debuffsToRemove.RemoveAt(index);
			}
		}
		
		/// <summary>
		/// Drops the first queued debuff with this ID, then calls itself again until no entry with
		/// the ID remains, so all matches are removed.
		/// </summary>
		public void RemovePendingDebuff (DebuffID debuffID)
		{
			bool removed = false;
			// remove the dummy version
			for (int n = 0; n < debuffsToAdd.Count; n++)
			{
				if (debuffsToAdd[n].damageProfile_debuff.debuffID == debuffID)
				{
					debuffsToAdd.RemoveAt(n);
					removed = true;
					break;
				}
			}

			if (removed)
			{
				RemovePendingDebuff(debuffID);
			}
		}

		/// <summary>
		/// Applies queued debuffs from the end of the list, then asks for one alterant rebuild for
		/// the whole batch; an empty queue does nothing.
		/// </summary>
		void AddPendingDebuffs()
		{
			if (debuffsToAdd.Count > 0)
			{
				CreatureStruct cs = creature.creatureStruct;
				
				while (debuffsToAdd.Count > 0)
				{
					int index = debuffsToAdd.Count - 1;
					PendingDebuffData p = debuffsToAdd[index];
					debuffsToAdd.RemoveAt(index);
					cs.__ApplyDebuff(p);
				}
			    
				// since we made change(s), call QueueAlterantsForRebuilding
				cs.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
			}
		}
	
		/// <summary>
		/// A spinning body is never grounded, even when a block is under the grounded check point.
		/// </summary>
		public bool IsGrounded => !spinner.IsSpinning && game.TotalBlocksOnPoint(groundedCheckPoint.position) > 0;

		/// <summary>
		/// Only while falling and not spinning; the probe goes 0.8 below the grounded point, or
		/// stays at that point when a shield is raised.
		/// </summary>
		public bool IsAboutToBeGrounded
		{
			get
			{
				if (thisRigidbody.velocity.y >= 0f || spinner.IsSpinning)
				{
					return false;
				}

				Vector2 v = groundedCheckPoint.position;
				Shield shield = creature.instantiatedShield;
				if (!(shield && shield.IsRaised))
				{
					v.y -= 0.8f;
				}

				return game.TotalBlocksOnPoint(v) > 0;
			}
		}

		/// <summary>
		/// Scans creatures within eight units for an elite and tells the alterant tracker only when
		/// that result changes, keeping the struct's eliteIsNearby flag in step.
		/// </summary>
		public void CheckForNearbyElites ()
		{
			// Is there an elite nearby to the creature?
			bool eliteIsNearby = false;
			Collider2D[] buffer = game.nonAllocColliders;
			float dist = 8f;
			int buffercount = Physics2D.OverlapCircleNonAlloc(centerPoint.position, dist, buffer, (int)LayerMaskIndex.Creature);
			
			for (int i = 0; i < buffercount; i++)
			{
				Collider2D col = buffer[i];
				CreatureBody cb = col.GetComponent<CreatureCollider>().creatureBody;
				if (cb.creature.creatureStruct.isElite)
				{
					eliteIsNearby = true;
					break;
				}
			}

			CreatureStruct cs = creature.creatureStruct;
			
			if (eliteIsNearby && !cs.eliteIsNearby)
			{
				cs.AlterantTracker.OnEliteBecameNear(creature);
				cs.eliteIsNearby = true;
			}
			else if (!eliteIsNearby && cs.eliteIsNearby)
			{
				cs.AlterantTracker.OnEliteIsNoLongerNear(creature);
				cs.eliteIsNearby = false;
			}
		}
		
		/// <summary>
		/// Runs the per-frame body logic: elites for players, debuff ticks and queues, grounded
		/// state, potion ticker, item updates, movement and jumping, then landing effects, gib
		/// pickup, quick heal and interactables for living creatures.
		/// </summary>
		void Update ()
		{
			// is timeScale at 0 or dungeon transitioner is prohibiting creature to move?
			if (Time.timeScale <= 0f || !game.dungeonRoomTransitioner.CreaturesCanMove)
			{
				// While paused or blocked by the room transitioner, only grounded state is
				// refreshed.
				isGrounded = IsGrounded;
				return;
			}

			CreatureStruct cs = creature.creatureStruct;

			if (cs.BelongsToAPlayer)
			{
				CheckForNearbyElites();
			}

			// update debuffs
			foreach (var keyValuePair in cs.debuffs)
			{
				Debuff c = keyValuePair.Value;
				c.OnUpdate();
				
				if (!cs.IsAlive)
				{
					// creature may have died due to debuff's OnUpdate
					return;
				}

				Timer t = c.timer;
				if (t.Duration > 0f && t.IsDone)
				{
					// Expired debuffs are queued rather than removed while the debuff collection
					// is being enumerated; a zero duration never expires this way.
					debuffsToRemove.Add(c);
				}
			}

			// Pending additions are applied before removals in the same frame.
			AddPendingDebuffs();
			RemovePendingDebuffs();
			
			// Check creature state
			bool creatureIsIncapacitated = creature.IsIncapacitated;
			bool isAlive = creature.IsAlive;
			
			// If they're dead, don't allow them to use grounded function (breaks alterants).
			if (isAlive)
			{
				// Dead creatures keep the cleared value from LateUpdate.
				isGrounded = IsGrounded;
			}
			
			// Are they currently drinking a potion?
			cs.healthPotionTicker.UpdateHealthPotionTicker(cs);
			
			// Can't use an item and shouldn't look up if incapacitated…?
			if (creatureIsIncapacitated || !isAlive)
			{
				neckRotator.MakeNeckLookDown();
			}
			else
			{
				// Allow creatures to use items and other fun stuff
				TemporaryItem temporaryItem = creature.instantiatedTemporaryItem;
				if (temporaryItem)
				{
					temporaryItem.OnCreatureBodyUpdate(this);
				}
				else
				{
					InventoryItem mainItem = creature.instantiatedMainInventoryItem;
					if (mainItem)
					{
						mainItem.OnUpdate();
					}
				}
	            
				CreatureState state = creature.CurrentState;

				// Without a current state the rest of the update, visual effects included, is
				// skipped.
				if (!state) return;
				
				bool movementIsForced = state.forceMovement;
            
				if (state.canMove || movementIsForced)
				{
					// forced movement ignores pending movement direction to the best of it's ability
					if (movementIsForced)
					{
						pendingMovementDirection = state.forceMovementDirection;
					}

					// Only a change of direction is written and, when online and locally
					// controlled without forced movement, sent to others.
					if (pendingMovementDirection != cs.movementDirection)
					{
						cs.movementDirection = pendingMovementDirection;
						
						// Sync the direction over network, but only if movement isn't forced, we're online and the creature is controlled by this device…
						if (!movementIsForced && device.IsOnline && creature.IsControlledByDevice)
						{
							NetworkCreatureMovementStateStruct n =
								new NetworkCreatureMovementStateStruct(cs.netID, transform.position, pendingMovementDirection);
							network.message_setCreatureMovementState.SendToOthers(n);
						}
					}
				
					Direction direction = cs.movementDirection;

					// only move if value is east/west
					if (direction == Direction.East || direction == Direction.West)
					{
						Move(direction);
					}
				}

				// A requested jump is dropped without jumping if the state allows neither jumping
				// nor scythe use; LateUpdate then clears it.
				if (jump)
				{
					if (state.canJump || state.canStillUseScythe)
					{
						Jump();
					}
				}
			}
			
			// Update visual effects
			if (isAlive)
			{
				// Kick up sand if we just landed
				if (isGrounded && !wasGroundedPreviousFrame)
				{
					// Don't emit dust clouds and don't do any landing stuff if the game is busy e.g. foreground scramble is on.
					if (game.CanPlayMinorSoundEffects)
					{
						// Runs only on the first grounded frame after being airborne, as checked
						// above.
						game.EmitDustClouds(transform.position, this);

						// landing sound effect: play only for players.
						if (creature.player)
						{
							PlayFootstepSound();
						}

					    // alterants react to landing
						cs.AlterantTracker.OnLanded();
					    
						if (bodyLandingLerper)
						{
							// Restarting both timers and enabling the updater replays the landing
							// squash; the updater is also stepped once right away.
							bodyLandingLerper.timer.SetNewDuration(bodyLandingLerper.duration);
							neckLandingLerper.timer.SetNewDuration(neckLandingLerper.duration);
							landingLerperUpdater.EnableBehaviourIfNeeded();
							landingLerperUpdater.Update();
						}
					}
				}

				// Determine if any Gibs are near us.
				if (creature.player)
				{
					Collider2D[] buffer = game.nonAllocColliders;
					// Player bodies collect gibs in mask 16384 within 0.55 units of the centre, if
					// they are active and allow instant area collection.
					int buffercount = Physics2D.OverlapCircleNonAlloc(centerPoint.position, 0.55f, buffer, 16384);
					
					for (int i = 0; i < buffercount; i++)
					{
						Collider2D col = buffer[i];
						if (col.gameObject.activeSelf)
						{
							Gib gib = col.GetComponent<Gib>();
							if (gib && gib.CanBeCollectedByCreature(creature, CreatureCollectionMethod.InstantAoe))
							{
								gib.OnCollectedByCreature(creature);
							}
						}
					}
				}
			
				// Can use interactables?
				if (!creatureIsIncapacitated)
				{
					// if quickheal is down, read the creature's best heal to read one and consume it.
					if (quickHealIsDown)
					{
						// Runs every frame the flag is set; LateUpdate clears it.
						cs.ConsumeBestAvailableVessel();
					}
					
					if (creature.CanUseInteractables)
					{
						// Determine if there are any interactables nearby.
						Collider2D[] buffer = game.nonAllocColliders;
                        int buffercount = Physics2D.OverlapPointNonAlloc(centerPoint.position, buffer, 32768);

                        for (int i = 0; i < buffercount; i++)
						{
							Collider2D col = buffer[i];
							Interactable interactable = col.GetComponent<Interactable>();
							if (interactable.interactableObject.CanInteractWith(cs))
							{
								// Among usable interactables overlapping the centre point, a
								// strictly higher priority replaces the current one, so ties keep
								// the first found.
								if (!currentInteractable || interactable.priority.amount > currentInteractable.priority.amount)
								{
									currentInteractable = interactable;
								}
							}
						}

						// The interaction runs only in a frame where interact was set and a usable
						// interactable was found.
						if (interact && currentInteractable)
						{
							currentInteractable.OnCreaturePressedActionToInteract(creature);
						}
					}
				}
			}
		}

		/// <summary>
		/// Minions are not allowed to flip while moving; every other creature is.
		/// </summary>
		bool OkayToFlip
		{
			get
			{
				// Only allow movable creatures
				if (!creature.IsMinion) return true;
				
				return false;
			}
		}

		/// <summary>
		/// Only player-owned bodies test for walls before moving.
		/// </summary>
		bool CheckForWalls => creature.creatureStruct.BelongsToAPlayer;

		/// <summary>
		/// Standing on a puddle plays the blood footstep instead of the profile's footstep; nothing
		/// plays when minor effects are suppressed.
		/// </summary>
		public void PlayFootstepSound ()
		{
			if (!game.CanPlayMinorSoundEffects)
			{
				return;
			}
			
			if (IsStandingOnPuddle)
			{
				db.footstepBloodSoundProfile.PlaySoundEffect();
				return;
			}

			SoundEffectProfile sep = profile.footstepSoundProfile;
			if (sep)
			{
				sep.PlaySoundEffect();
			}
		}
		
		/// <summary>
		/// Ends the frame by saving grounded state for landing detection and clearing the puddle
		/// cache and the one-frame input flags, so input must be set again each frame.
		/// </summary>
		public void LateUpdate()
		{
			wasGroundedPreviousFrame = isGrounded;
			isGrounded = false;
			checkedForStandingOnPuddleThisFrame = false;
			puddleBeingStoodOn = null;

			// for sure:
			attackIsDown = false;
			attackIsHeld = false;
			network_attackIsDown = false;
			jump = false;
			jump_receivedFromNetwork = false;
			interact = false;
			quickHealIsDown = false;

			// The HUD's interactable display is turned off each frame for this creature.
			HUD h = creature.HUD;
			if (h)
			{
				h.SetInteractable(creature, false);
			}
			
			// so we don't accidentally activate these twice
			currentInteractable = null;
		}
	}
}
