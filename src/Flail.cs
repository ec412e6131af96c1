/*
 * A melee weapon whose ball swings around a spinning pivot while the attack is held, the chain
 * growing while extending and shrinking otherwise. Holding the attack sets the Extending state and
 * enables the component. Update then spins the rotator each timer period and switches to
 * Retracting after a full turn at full extension. It also lays the links between pivot and ball
 * and sweeps a circle cast along the ball's path to damage creatures, and it disables the
 * component once the chain is back to zero. LateUpdate clears the per-frame hold flag and may send
 * an attack-up message over the network.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Tallowmere2 {


	public class Flail : MeleeWeapon {

		[Header( "Flail" )]

		public Transform rotator;
		public Transform ball;
		public FlailChain chainPrefab;
		public CircleCollider2D ballCollider;
		public UnityEngine.TrailRenderer ballTrailRenderer;
		public UnityEngine.TrailRenderer fancyTrailRenderer;
		public SoundEffectProfile hitSound;
		public SoundEffectProfile swingSound;


		[Header( "Assigned @ Runtime" )]

		public FlailChain[] chains;
		public WeaponStruct_Flail flailStruct;
		public Vector2 ballPositionLastFrame;
		int frameBecameActive;
		public bool ballIsBelowStick = false;
		bool network_retractIfNeeded;
		bool extendedThisFrame;
		/// <summary>
		/// Maps each hit creature's net ID to a cooldown timer; Update drops entries whose timer is
		/// done, and until then that creature is skipped by the damage sweep.
		/// </summary>
		Dictionary<NetID, Timer> dict_creatureNetIDs_timers = new();
		/// <summary>
		/// Scratch list so finished keys are removed after enumerating the dictionary, since
		/// removing during the foreach would invalidate the enumerator.
		/// </summary>
		List<NetID> creatureNetIDsToRemove = new();
		/// <summary>
		/// Duration given to the rotation timer for one full -360 degree turn of the rotator.
		/// </summary>
		const float rotationRate = 0.85f;
		const float creatureHitDelay = 0.2f;


		protected override bool IsFlail {
			get { return true; }
		}


		void Awake()
		{
			// Slot 0 is the prefab instance itself and keeps its own lerpPercentage; the nine
			// clones get i / 10, so 0.1 through 0.9.
			chains = new FlailChain[10];
			chains[0] = chainPrefab;

			// Held as a float so i / chainsLength is float division; with ints every clone would
			// get 0.
			float chainsLength = chains.Length;
			for ( int i = 1; i < chains.Length; i++ ) {
				FlailChain clone = Object.Instantiate( chainPrefab, rotator );
				clone.lerpPercentage = i / chainsLength;
				chains[i] = clone;
			}
		}


		public override WeaponStruct NewWeaponStruct()
		{
			return new WeaponStruct_Flail();
		}


		public override bool IsCloseEnoughToStartTellFromFarAway( CreatureAI creatureAI, Vector2 lastKnownPositionOfTargetCreature )
		{
			// Returning false means the AI never starts a tell from far away with this weapon.
			return false;
		}


		public override bool IsBusySwinging {
			// Busy whenever any chain is out, including while retracting.
			get { return flailStruct.chainLength > 0f; }
		}


		public override void OnParentCreatureBecameGibbed()
		{
			// Only dark-faction wielders leave gibs: one ball gib plus one link gib per chain.
			if ( creature.Faction.IsDark ) {
				NetIDDatabase iddb = game.currentGameStruct.netIDDatabase;
				NetID dungeonRoomNetID = game.dungeonRoom.CurrentDungeonRoomStruct.netID;

				Transform t = ball.transform;
				CreateGib( db.gibPrefab_flailBall, t.position, t.rotation, iddb, dungeonRoomNetID );
				
				Gib_Debris prefab = db.gibPrefab_flailChainLink;
				foreach ( FlailChain chain in chains ) {
					t = chain.transform;
					CreateGib( prefab, t.position, t.rotation, iddb, dungeonRoomNetID );
				}
			}
		}


		/// <summary>
		/// Spawns a gib at the given pose and throws it from the rotator. Its velocity is the
		/// wielder's velocity plus a random x in [-3, 3] and y in [3, 6], with added spin in [-720,
		/// 720]. It is then registered in the net ID database under the current room.
		/// </summary>
		void CreateGib( Gib gibPrefab, Vector2 position, Quaternion rotation, NetIDDatabase iddb, NetID dungeonRoomNetID )
		{
			SeedFactory seedFactory = game.seedFactory_generic;
			Gib gib = gibPrefab.container.CreateGibFromPrefab( gibPrefab );
			Vector2 rotatorPosition = rotator.position;

			Transform t = gib.transform;
			t.position = position;
			t.localScale = gibPrefab.transform.localScale;
			t.rotation = rotation;

			Vector2 direction = rotatorPosition;

			Vector2 velocity = creature.body.thisRigidbody.velocity.Plus( seedFactory.GetRandomFloat( -3f, 3f ), seedFactory.GetRandomFloat( 3f, 6f ) );

			gib.OnGibStart();

			gib.Fly( rotatorPosition, velocity, direction, 0f );

			gib.thisRigidbody.angularVelocity += seedFactory.GetRandomFloat( -360f * 2f, 360f * 2f );

			Transform parentForGibAnim = null;
			GibStruct gibStruct = gib.CreateNewGibStruct( true, false, parentForGibAnim );
			iddb.ImportSingleGibStruct( gibStruct, dungeonRoomNetID );
		}


		public override bool IsCloseEnoughToAttackAsAI( CreatureAI creatureAI, Vector2 lastKnownPositionOfCreatureWeArePursuing )
		{
			float minDist = 4.25f;
			// The AI attacks when the pivot is within 4.25 units of the target's last known
			// position.
			return Vector2.Distance( rotator.position, lastKnownPositionOfCreatureWeArePursuing ) <= minDist;
		}


        public override void ResetToDefaultState()
        {
			// Unequip then equip around the reposition clears state, chain length, flags and
			// trails.
			__OnBecameUnequipped();
            ResetPositionAndRotation();
			__OnBecameEquipped();
        }


        public void ResetPositionAndRotation()
        {
            transform.position = creature.body.flailPoint.position;
			// The rest pose tilts the flail -18 degrees and collapses the ball onto the pivot.
			transform.localRotation = Quaternion.Euler( 0f, 0f, -18f );
			ball.position = rotator.position;
			ball.localRotation = Quaternion.identity;
        }


        protected override bool OkayToStartSwinging {
			// A new swing can begin only once the chain is fully retracted to zero.
			get { return flailStruct.chainLength == 0f; }
		}


		protected override void OnAttackIsDown( out bool attacked, out bool sendNetworkActionState )
		{
			// Pressing never attacks directly, since damage comes from the ball sweep in Update,
			// but the action state is still sent.
			attacked = false;
			sendNetworkActionState = true;
		}


		protected override void OnAttackIsHeld()
		{
			// Marks a hold this frame; LateUpdate clears it, and Update reads it when deciding
			// whether a retract was forced.
			extendedThisFrame = true;
			if ( flailStruct.state != FlailState.Extending ) {
				flailStruct.state = FlailState.Extending;
				
				if ( !enabled ) {
					// Recorded so the damage check skips the first frames after activation, when
					// ballPositionLastFrame is stale.
					frameBecameActive = Time.frameCount;
					enabled = true;
				}
			}
		}


        protected override void __OnBecameEquipped()
        {
			network_retractIfNeeded = false;
			extendedThisFrame = false;
			ballTrailRenderer.Clear();
			ballTrailRenderer.gameObject.SetActiveFalseThenTrue();
			fancyTrailRenderer.Clear();
			fancyTrailRenderer.gameObject.SetActiveFalseThenTrue();
			flailStruct.chainLength = 0;
			frameBecameActive = Time.frameCount;
        }


        protected override void __OnBecameUnequipped()
        {
			network_retractIfNeeded = false;
			extendedThisFrame = false;
			flailStruct.state = FlailState.Null;
			flailStruct.chainLength = 0f;
			// The ball position is updated after the length is zeroed, so the links are then laid
			// along a zero-length chain at the pivot.
			flailStruct.UpdateBallPosition();
			RepositionChains();
        }


		void RepositionChains()
		{
			Vector2 rotatorPosition = rotator.position;
			Vector2 ballPosition = ball.position;
			foreach ( FlailChain chain in chains ) {
				// Each link sits at its fraction along pivot to ball; e.g. pivot (0,0), ball (2,0)
				// and lerp 0.3 give (0.6,0).
				chain.transform.position = Vector2.Lerp( rotatorPosition, ballPosition, chain.lerpPercentage );
			}
		}

		void Update()
		{
			// Paused time or frozen creatures skip the whole update, freezing rotation, chain
			// length and damage.
			if ( Time.timeScale <= 0f || !game.dungeonRoomTransitioner.CreaturesCanMove )
				return;

			Timer rotateTimer = flailStruct.timer;
			// Timer progress maps linearly to 0..-360 degrees; e.g. 25% done gives -90.
			float newEuler = Mathf.Lerp( 0f, -360f, rotateTimer.PercentageDone );
			rotator.localRotation = Quaternion.Euler( 0f, 0f, newEuler );
			if ( rotateTimer.IsDone ) {
				if ( flailStruct.IsFullyExtended ) {
					// When the chain is forced back without a hold this frame, an online
					// device-controlled wielder flags LateUpdate to tell others the attack went
					// up. This happens only on the switch into Retracting.
					if ( device.IsOnline && !extendedThisFrame && flailStruct.state != FlailState.Retracting ) {
						if ( creature.IsControlledByDevice ) {
							network_retractIfNeeded = true;
						}
					}
					flailStruct.state = FlailState.Retracting;
				}
					
				// Restarting on every finish keeps the rotation looping.
				rotateTimer.SetNewDuration( rotationRate );
			}
			

			foreach ( KeyValuePair<NetID, Timer> kvp in dict_creatureNetIDs_timers ) {
				if ( kvp.Value.IsDone ) {
					creatureNetIDsToRemove.Add( kvp.Key );
				}
			}
			while ( creatureNetIDsToRemove.Count > 0 ) {
				int index = creatureNetIDsToRemove.Count - 1;
				dict_creatureNetIDs_timers.Remove( creatureNetIDsToRemove[ index ] );
				creatureNetIDsToRemove.RemoveAt( index );
			}
		

			// Positions are captured before the chain is moved and its length changed, so the
			// checks below use these values.
			Vector2 rotatorPosition = rotator.position;
			Vector2 ballPosition = ball.position;
			RepositionChains();
			if ( flailStruct.state == FlailState.Extending ) {
				GameObject trailRendererGO = ballTrailRenderer.gameObject;
				// Trails are cleared before being re-enabled, so no stale segment streaks from an
				// old position.
				if ( !trailRendererGO.activeSelf ) {
					ballTrailRenderer.Clear();
					trailRendererGO.SetActive( true );
					fancyTrailRenderer.Clear();
					fancyTrailRenderer.gameObject.SetActive( true );
				}
				flailStruct.ExtendChainLength();
			} else {
				flailStruct.DecreaseChainLength();
			}


			// The swing sound plays each time the ball rises from below the pivot's height to
			// above it, once per upward pass.
			if ( ballIsBelowStick ) {
				if ( ballPosition.y > rotatorPosition.y ) {
					ballIsBelowStick = false;
					swingSound.PlaySoundEffect();
				}
			} else {
				if ( ballPosition.y < rotatorPosition.y ) {
					ballIsBelowStick = true;
				} 
			}


			// Damage Check:
			float magnitude;
			Vector2 direction;
			if ( Time.frameCount > frameBecameActive + 1 && ballPositionLastFrame != Vector2.zero ) { // +1 because would be zero if this is the first frame it was active
				// The direction points from the current ball position back toward last frame's, so
				// the cast runs backward over the distance travelled.
				direction = ( ballPositionLastFrame - ballPosition ).normalized;
				magnitude = Vector2.Distance( ballPositionLastFrame, ballPosition );
				RaycastHit2D[] nonAllocRaycastHits = game.nonAllocRaycastHits;
				// The cast sweeps the ball's world-scaled radius along
				// the path from last frame, so fast swings do not skip creatures.
				int hitCount = Physics2D.CircleCastNonAlloc( ballPosition, Mathf.Abs( ballCollider.radius * ball.lossyScale.x ), direction, nonAllocRaycastHits, magnitude, (int)LayerMaskIndex.Creature );
				for ( int i = 0; i < hitCount; i++ ) {
					RaycastHit2D hit = nonAllocRaycastHits[ i ];
					Collider2D collider2d = hit.collider;
					CreatureCollider creatureCollider = collider2d.GetComponent<CreatureCollider>();
					if ( !creatureCollider )
						continue;
					Creature creature = creatureCollider.creatureBody.creature;
					if ( !creature ) // also doubles as ( creature == null ) check
						continue;

					CreatureBody creatureBody = creature.body;
					Faction thisWeaponsFaction = this.creature.Faction;
					// Dark-faction flails never hit kittens.
					if ( creatureBody.IsKitten && thisWeaponsFaction.IsDark )
						continue;

					CreatureStruct creatureStruct = creature.creatureStruct;
					// Only creatures of the wielder's opposing faction are hit.
					if ( creatureStruct.faction != this.creature.OpposingFaction )
						continue;

					// Skips creatures still on cooldown, including ones hit earlier in this same
					// cast through another collider.
					if ( dict_creatureNetIDs_timers.ContainsKey( creatureStruct.netID ) )
						continue;

					Timer timer = new();
					timer.SetNewDuration( creatureHitDelay );
					dict_creatureNetIDs_timers.Add( creatureStruct.netID, timer );
					DamageBlob damageBlob = new DamageBlob( this.creature.creatureStruct.AlterantTracker, itemID, Element );

					// A block is judged by the ball's x; the shield absorbs the amount and the
					// wielder gets the shield knockback.
					if ( creature.CanBlockDamageFromXPosition( ballPosition.x ) ) {
						creature.instantiatedShield.OnBlockedDamage( damageBlob.amount );
						OnHitShield( hit.point, creature );

					} else {
						// Blood, sparks and sound appear at the midpoint between the ball and the
						// victim's center, and only when ReceiveDamage reports true.
						Vector2 hitPos = Vector2.Lerp( ballPosition, creatureBody.centerPoint.position, 0.5f );
						LastHitInfo lastHitInfo = new LastHitInfo( itemID, ElementID, thisWeaponsFaction.id );
						if ( creatureStruct.ReceiveDamage( this.creature, this.creature.body.centerPoint.position, damageBlob, null, lastHitInfo ) ) {
							game.SplashBloodAndCreateDecal( hitPos, creatureBody.bloodType );
							game.yellowHitSparks.EmitAtPosition( 25, hitPos );
							hitSound.PlaySoundEffect();
						}
					}
				}
			}
			// Stored as the start point for the next frame's sweep.
			ballPositionLastFrame = ballPosition;
		

			// Once fully retracted, the ball rotation is reset, the trail is hidden and Update
			// stops until OnAttackIsHeld enables it again.
			if ( flailStruct.chainLength == 0f ) {	
				ball.localRotation = Quaternion.identity;
				ballTrailRenderer.SetInactiveIfNeeded();
				enabled = false;
			}
		}


        protected override void OnHitShield( Vector2 hitPoint, Creature creatureHoldingShield )
        {
			DoOnHitShieldKnockback( hitPoint.x, creatureHoldingShield );
        }


		void LateUpdate()
		{
			// Cleared after Update each frame, so a frame with no hold reads as released.
			extendedThisFrame = false;
			
			if ( network_retractIfNeeded ) {
				network_retractIfNeeded = false;
				if ( flailStruct.state == FlailState.Retracting ) {
					// Sent only if the state is still Retracting, as an Up action with a zero
					// frame offset.
					ushort frameOffsetAdjustment = 0;
					NetworkCreatureAttackStateStruct networkState = new NetworkCreatureAttackStateStruct( creature.creatureStruct.netID, InputActionState.Up, frameOffsetAdjustment );
					network.message_setCreatureAttackState.SendToOthers( networkState );
				}
			}
		}
    }


}
