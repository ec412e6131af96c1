/*
 * A spinning trap made of a chain of balls on a rotating container, which damages creatures or
 * strikes shields that the balls sweep across. OnInstantiated builds 7 balls from the prefab, then
 * detaches the first one as a hub and drops it from the list, leaving 6 balls that deal damage.
 * OnInstantiatedAfterReceivingStructValues sets the starting angle from the trap struct so every
 * machine starts in the same place. OnUpdate rotates the container, circle-casts each ball from
 * last frame's position to its current one, and applies at most one hit per creature each second.
 * The element follows the trap ID: Arcane stuns and Poison poisons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class Trap_ElementalSpinner : Trap
	{
		const int totalBalls = 7;

		[Header("Rotation Trap")]
		public TrapBall trapBallPrefab;
		public Transform spinnerContainer;
		public SpriteRenderer baseSpriteRenderer;
		public SpriteRenderer shadowSpriteRenderer;

		[Header("Assigned @ Runtime")]
		public List<TrapBall> balls = new List<TrapBall>();

		public override bool BlocksPath														{ get { return true; } }
		public override float CurrentZRotation												{ get { return spinnerContainer.localEulerAngles.z; }}
		public override bool UsesZRotation													{ get { return true; } }

		public override void OnInstantiated(DungeonRoom dungeonRoom)
		{
			float radius = trapBallPrefab.circleCollider.radius;
			// With a radius of 0.5 the step is 1, so ball 0 sits at 0, ball 1 at 1.5 and ball 6 at
			// 6.5 along local Y.
			float ballDistance = radius * 2f;

			// set up balls
			for(int i = 0; i < totalBalls; i++)
			{
				TrapBall ball								= Instantiate(trapBallPrefab, spinnerContainer);
				float localY								= i * ballDistance;

				if(i > 0)
				{
					localY								   += radius;

					// Scales run from 2/7 for ball 1, which gives about 0.64, up to 7/7 for ball
					// 6, which gives 1.
					float percentage					= (i+1)/(float)(totalBalls);
					float scale							= Mathf.Lerp(0.5f, 1f, percentage);
					ball.transform.localScale			= new Vector3(scale, scale, scale);
				}

				ball.transform.localPosition				= new Vector3(0f, localY, 0f);
				balls.Add(ball);
			}

			// set up first ball (special)
			float firstBallScale							= 0.6f;
			TrapBall firstBall								= balls[0];
			firstBall.DisableAsFirstBall();
			firstBall.transform.localScale					= new Vector3(firstBallScale, firstBallScale, firstBallScale);
			// The first ball is shrunk to 0.6 and moved up to the container's parent, so it no
			// longer turns with the spinner.
			firstBall.transform.parent						= firstBall.transform.parent.parent;

			// remove prefab
			trapBallPrefab.gameObject.SetActive(false);
			// Dropping the hub leaves 6 balls, and only these are cast against.
			balls.RemoveAt(0);
		}

		public override void OnInstantiatedAfterReceivingStructValues()
		{
			// reset sprites
			baseSpriteRenderer.transform.rotation			= Quaternion.identity;

			// set base rotation to value in trap struct - important for synchronized online play
			spinnerContainer.localEulerAngles				= new Vector3(0f, 0f, trapStruct.spinningTrapZRotation);

			// set shadow sorting layer
			shadowSpriteRenderer.sortingLayerName			= (positionID == TrapPositionID.Ceiling) ? "Block" : "BlockFade";
		}

		public override Element Element
		{
			get
			{
				// Any ID other than Arcane, Poison or Fire uses the Physical element.
				switch(id)
				{
					case DungeonRoomObjectID.Trap_ElementalSpinner_Arcane: return db.element_arcane;
					case DungeonRoomObjectID.Trap_ElementalSpinner_Poison: return db.element_poison;
					case DungeonRoomObjectID.Trap_ElementalSpinner_Fire: return db.element_fire;
					default: return db.element_physical;
				}
			}
		}

		protected override void OnUpdate()
		{
			// rotate trap baby rotate trap
			spinnerContainer.Rotate(0f, 0f, profile.rotationSpeed * time.deltaTime);

			// deal damage to creatures
			if(!game.IsLoadingOrRevealingRoom && visibilitySprite.isVisible)
			{
				// One radius, taken from the first remaining ball's collider, is used for every
				// ball's cast.
				float radius = Projectile.GetRadius(balls[0].circleCollider);

				RaycastHit2D[] hits = game.nonAllocRaycastHits;
				foreach(TrapBall ball in balls)
				{
					Vector2 nowPos = ball.transform.position;
					Vector2 lastPos = ball.positionLastFrame;
					
					Vector2 direction = Projectile.GetDirection(lastPos, nowPos);
					float distance = Vector2.Distance(lastPos, nowPos);
					// The cast sweeps the whole path since last frame, so a fast ball still hits
					// creatures it passed between frames.
					int amount = Physics2D.CircleCastNonAlloc(lastPos, radius, direction, hits, distance, (1 << LayerMask.NameToLayer("Creature")) | (1 << LayerMask.NameToLayer("Shield")));

					for(int i = 0; i < amount; i++)
					{
						RaycastHit2D hit = hits[i];
						Collider2D collider = hit.collider;
						if(!collider)
							continue;
							
						Shield shield = null;
						Timer cooldownTimer;
						int layer = collider.gameObject.layer;
						switch(layer)
						{
							case 9: // creature collider

								CreatureCollider cc = collider.GetComponent<CreatureCollider>();
								if(!cc)
									break;

								CreatureBody body = cc.creatureBody;
								if(!body)
									break;

								Creature creature = body.creature;
								if(!creature)
									break;

								CreatureStruct creatureStruct = creature.creatureStruct;
								if(creatureStruct == null)
									break;

								// The cooldown lives on the creature's struct and starts before
								// the shield and immunity checks, so a blocked or refused hit
								// still uses up that creature's second.
								cooldownTimer = creatureStruct.elementalSpinnerTrapCooldownTimer;
								if(!cooldownTimer.IsDone)
									break;
								if(!creatureStruct.IsAlive)
									break;
								
								cooldownTimer.SetNewDuration(1f);

								// A shield facing the ball takes the hit, which is handled after
								// the switch.
								if(creature.CanBlockDamageFromXPosition(nowPos.x))
								// if raised and raised the right way
								{
									shield = creature.instantiatedShield;
									break;
								}

								if(creature.CanReceiveDamageFromTrap(this) == false)
									break;


								// Arcane adds a 1.8 second stun, and Poison adds a debuff sized
								// from the blob's damage amount.
								DamageBlob damageBlob = new DamageBlob(trapStruct.AlterantTracker, InventoryItemID.Null, Element);
								if(id == DungeonRoomObjectID.Trap_ElementalSpinner_Arcane)
								{
									DamageProfile_Debuff damageProfile	=  new DamageProfile_Debuff(DebuffID.Stunned, 1.8f);
									damageBlob.ImportDamageProfile(damageProfile);
								}
								else if(id == DungeonRoomObjectID.Trap_ElementalSpinner_Poison)
								{
									DamageProfile_Debuff damageProfile	= DamageProfile_Debuff.CreateDamageProfileForPoison(damageBlob.amount);
									damageBlob.ImportDamageProfile(damageProfile);
								}								
								
								LastHitInfo lastHitInfo				= new LastHitInfo(InventoryItemID.Null, damageBlob.element.id, FactionID.Neutral);
								Vector2 hitPoint					= hit.point;

								BloodType bloodType					= body.bloodType;

								// Blood and a decal appear only when damage was taken.
								if(creatureStruct.ReceiveDamage(null, hitPoint, damageBlob, this, lastHitInfo))
									game.SplashBloodAndCreateDecal(hitPoint, bloodType);
								
								break;

							case 10: // shield

								shield = collider.GetComponent<Shield>();
								if(!shield)
									break;

								// A shield shares its owner's cooldown; while it is running,
								// continue skips this hit entirely, including the shield handling
								// below.
								cooldownTimer = shield.ParentCreature.creatureStruct.elementalSpinnerTrapCooldownTimer;
								if(!cooldownTimer.IsDone)
									continue;
	
								cooldownTimer.SetNewDuration(1f);
								
								break;
						}

						// shield = this covers cases 9 and 10!
						if(shield)
						{
							// Both branches reach this point when a shield took the hit, and a
							// fresh blob supplies the amount it blocks.
							DamageBlob damageBlob = new DamageBlob(trapStruct.AlterantTracker, InventoryItemID.Null, Element);
							shield.OnBlockedDamage(damageBlob.amount);
						}
					}
				}
			}

			// Positions are recorded every frame, even while loading or hidden, so the next sweep
			// starts from where each ball is now.
			foreach(TrapBall ball in balls)
				ball.positionLastFrame					= ball.transform.position;
		}
	}
}
