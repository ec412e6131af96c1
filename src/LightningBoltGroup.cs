/*
 * Builds a chain of lightning segments that reaches from a cast point toward a target, adding one
 * segment per short interval, and strikes once when a segment first touches eligible creatures.
 * CreateLightningBoltGroup spawns the group, picks the damage source and draws the first segment
 * at once. Update then adds segments on a timer until a hit, a lost target or the segment cap ends
 * the chain. After that the group holds, fades every segment's colours toward the null colour and
 * destroys itself. A seeded random source sets each segment's length, mirroring and angle spread,
 * so the same seed gives the same shape.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Tallowmere2;

namespace Tallowmere2{
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	public class LightningBoltGroup : TallowBehaviour
	{
		/// <summary>
		/// Timings are in seconds. With 0.025 s between segments and a cap of 20, a full chain
		/// takes about half a second to grow, then holds for 0.15 s and fades for 0.2 s.
		/// </summary>
		const float delayBetweenBolts = 0.025f;
		const float waitDuration = 0.15f;
		const float fadeOutDuration = 0.2f;
		/// <summary>
		/// Radius passed to MakeGibsFly at every struck body or blocking shield.
		/// </summary>
		const float explosionRadius = 1.5f;
		/// <summary>
		/// Counts every segment, including the first one drawn at spawn. Update stops adding
		/// segments once 20 exist.
		/// </summary>
		const byte maxBolts = 20;

		[Header("Lightning Bolt Group - Assigned @ Runtime")]
		public LightningBoltGroupState state;
		public List<LightningBolt> lightningBolts = new List<LightningBolt>();
		public Timer timer = new Timer();
		public DamageBlob damageBlob;
		public Transform target;
		public CreatureState instantiatedCreatureState;
		public Weapon parentWeapon;
		public Trap parentTrap;
		public Creature thirdPartyCastingCreature;
		/// <summary>
		/// Cleared for each new segment, so duplicates are filtered only within one segment's
		/// overlap pass.
		/// </summary>
		public List<Creature> hitCreatures = new List<Creature>();
		/// <summary>
		/// Seeded in CreateLightningBoltGroup. All randomness in segment shape and angle is drawn
		/// from here.
		/// </summary>
		public SeedFactory seedFactory = new SeedFactory();
		public ProjectileSize projectileSize;

		public Element Element {
			get {return db.element_lightning;}
		}

		//--------------------------------------------------------------
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		static public LightningBoltGroup CreateLightningBoltGroup(CreatureState instantiatedCreatureState, Weapon parentWeapon, Vector2 position, Transform newTarget, int seed, Trap parentTrap, Creature _thirdPartyCastingCreature, ProjectileSize newProjectileSize)
		{
			//  Play sound

			Database _db = Database.Global;

			_db.lightningCastSoundProfile.PlaySoundEffect();

			//  Play glow

			Game.Global.lightningGlowParticleSystem.EmitAtPosition(1, position);

			//  Create new LightningBoltGroup

			LightningBoltGroup newLightningBoltGroup = Instantiate(_db.lightningBoltGroupPrefab, position, Quaternion.identity);
			// These are set before the first segment is built because CreateLightningBolt reads
			// the weapon, trap, casting creature and size.
			newLightningBoltGroup.instantiatedCreatureState = instantiatedCreatureState;
			newLightningBoltGroup.parentWeapon = parentWeapon;
			newLightningBoltGroup.parentTrap = parentTrap;
			newLightningBoltGroup.thirdPartyCastingCreature = _thirdPartyCastingCreature;
			newLightningBoltGroup.projectileSize = newProjectileSize;
			// Seeding has to come before CreateLightningBolt makes its first random draws.
			newLightningBoltGroup.seedFactory.Init(seed);

			//  Damage blob

			if (instantiatedCreatureState)
			{
				// The damage source is chosen in order: creature state first, then trap, then
				// third-party casting creature. The creature state is also linked to this group.
				instantiatedCreatureState.lightningBoltGroup = newLightningBoltGroup;
	
				//	Each time lightning can damage only once, regardless of how many LightningBolt segments pass through a target , so one DamageBlob per LightningBoltGroup should cover this

				InventoryItemID parentWeaponItemID = (parentWeapon) ? parentWeapon.itemID : InventoryItemID.Null;
				// Damage values come from the source's alterant tracker. The weapon's item ID is
				// recorded when a weapon is present, otherwise Null.
				newLightningBoltGroup.damageBlob = new DamageBlob(instantiatedCreatureState.creature.creatureStruct.AlterantTracker, parentWeaponItemID, newLightningBoltGroup.Element);
			}
			else if (parentTrap)
			{
				//	Each time lightning can damage only once, regardless of how many LightningBolt segments pass through a target , so one DamageBlob per LightningBoltGroup should cover this

                newLightningBoltGroup.damageBlob = new DamageBlob(parentTrap.trapStruct.AlterantTracker, default(InventoryItemID), newLightningBoltGroup.Element);
			}
			else if (_thirdPartyCastingCreature)
			{
                // A third-party cast uses the casting creature's tracker, with the weapon's ID
                // when a weapon is passed.
                InventoryItemID parentWeaponItemID = (parentWeapon) ? parentWeapon.itemID : InventoryItemID.Null;
				newLightningBoltGroup.damageBlob = new DamageBlob( _thirdPartyCastingCreature.creatureStruct.AlterantTracker, parentWeaponItemID, newLightningBoltGroup.Element );
			}

			newLightningBoltGroup.target = newTarget;
			newLightningBoltGroup.state = LightningBoltGroupState.CreatingLightningBolts;
			// The first segment is drawn in this same call, so it appears on the spawning frame.
			// Later segments come from Update.
			newLightningBoltGroup.CreateLightningBolt();

			return newLightningBoltGroup;
		}

		//--------------------------------------------------------------
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		bool BelongsToAPlayer
		{
			get
			{
				// Without a parent weapon the bolt is not player-owned, so the friendly-fire
				// exclusion in CreateLightningBolt does not apply.
				return (parentWeapon && parentWeapon.BelongsToAPlayer);
			}
		}

		//--------------------------------------------------------------
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		bool TargetIsEast
		{
			get
			{
				// Returns false when there is no target. An equal x counts as east.
				if (!target) { return false; }
				return target.position.x >= transform.position.x;
			}
		}

		//--------------------------------------------------------------
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		void CreateLightningBolt()
		{
			// A destroyed or unset target ends the chain before any new segment is made.
			if (!target)
			{
				SetState_WaitingToFadeOut();
				return;
			}

			int previousLightningBoltsCount = lightningBolts.Count;
			// Segments join end to end: the first starts at the group's position, and each later
			// one starts at the previous segment's end point.
			Vector2 previousEndPointPosition = (previousLightningBoltsCount == 0) ? transform.position : lightningBolts[previousLightningBoltsCount - 1].endPoint.position;

			// The segment is parented to the group, so destroying the group in Update also removes
			// every segment.
			LightningBolt newLightningBolt = Instantiate(db.lightningBolts[0], previousEndPointPosition, Quaternion.identity, transform);
			lightningBolts.Add(newLightningBolt);

			//  Scale

			float sizeScale = projectileSize.scale;

			// Length along local x is random between 0.5 and 0.8, and its sign flips when the next
			// draw returns 0, which mirrors the sprite. For example, 0.6 flipped at size scale 1.5
			// gives an x scale of -0.9.
			float wiggleLength = seedFactory.GetRandomFloat(0.5f, 0.8f);
			if (seedFactory.GetRandomInt(0,2) == 0)
			{
				wiggleLength *= -1f;
			}

			newLightningBolt.transform.localScale = new Vector3 ( wiggleLength * sizeScale, sizeScale, sizeScale);

			//  Rotation

			newLightningBolt.transform.LookAt(target);
			// LookAt points the segment's forward axis at the target in 3D. Its x and y Euler
			// angles are then folded into a single z rotation, using a different sum depending on
			// whether the target lies east of this segment's start. A random spread between -25
			// and 25 degrees is added on top.
			Vector3 targetEulerAngles = newLightningBolt.transform.localEulerAngles;
			float targetSpread = seedFactory.GetRandomFloat(-25,25);
			float angleToUse = ((target.position.x >= previousEndPointPosition.x) ? targetEulerAngles.y - targetEulerAngles.x : targetEulerAngles.x + targetEulerAngles.y) + targetSpread;
			newLightningBolt.transform.localRotation = Quaternion.Euler(0, 0, angleToUse);

			// Becomes true when this segment should end the chain, either because the target is
			// gone or because any creature was hit.
			bool explodeEarly = false;
			hitCreatures.Clear();
			Collider2D[] colliders = game.nonAllocColliders;		//  Use this instead of allocating new arrays every time
			int layerMask_creatureOrProjectile = (1 << (int)Layer.Creature) | (1 << (int)Layer.Projectile);

			foreach (CircleCollider2D cc in newLightningBolt.circleTriggers)
			{
				// World radius of the trigger is its local radius times the trigger's world x
				// scale. For example, 0.5 × 0.6 gives 0.3.
				float circleScale = cc.radius * cc.transform.lossyScale.x;

				// Results beyond the shared buffer's length are not returned.
				int totalColliders = Physics2D.OverlapCircleNonAlloc(cc.transform.position, circleScale, colliders, layerMask_creatureOrProjectile);

				for (int a=0; a<totalColliders; a++)
				{
					Collider2D c = colliders[a];
					int layer = c.gameObject.layer;

					switch (layer)
					{
						case (int)Layer.Creature:
							CreatureCollider creatureCollider = c.GetComponent<CreatureCollider>();
							Creature creature = creatureCollider.creatureBody.creature;
							// A creature is counted only if it is alive and is not the spawning
							// creature state's creature. With a third-party caster, it must also
							// belong to that caster's opposing faction. If the bolt is
							// player-owned, a player creature without a raised shield is skipped.
							// It also must not already be listed for this segment.
							if (creature.IsAlive && !(instantiatedCreatureState && creature == instantiatedCreatureState.creature) && !(thirdPartyCastingCreature && creature.Faction != thirdPartyCastingCreature.OpposingFaction) && !(BelongsToAPlayer && creature.BelongsToAPlayer && !creature.ShieldIsRaised) && !hitCreatures.Contains(creature))
							{
								hitCreatures.Add(creature);
							}
							break;

						case (int)Layer.Projectile:
							// Touching projectiles are detonated whether the collider is on the
							// projectile itself or on a ProjectileCollider. A projectile alone
							// does not end the chain.
							Projectile projectile = c.GetComponent<Projectile>();
							if (projectile)
							{
								projectile.Explode();
							}
							else
							{
								ProjectileCollider projectileCollider = c.GetComponent<ProjectileCollider>();
								if (projectileCollider)
								{
									projectileCollider.projectile.Explode();
								}
							}
							break;
					}
				}
			}

			// The target is checked again after the overlap pass. If it is gone now, this segment
			// is the last one.
			if (!target)
			{
				explodeEarly = true;
			}

			// Any hit ends the chain once damage is dealt, so a group damages creatures from one
			// segment only.
			if (hitCreatures.Count > 0)
			{
				Creature _parentCreature = ParentCreature;
				// The weapon's owner, unless it is also the third-party caster, is added to the
				// hit list when any hit creature's centre is within 2 units of the owner's centre.
				// The loop breaks right after adding, so the list is not enumerated again after it
				// changes.
				if (_parentCreature && thirdPartyCastingCreature != _parentCreature)
				{
                    Vector2 parentPosition = (Vector2)_parentCreature.body.centerPoint.position;
                    foreach (Creature c in hitCreatures)
                    {
						if (Vector2.Distance(parentPosition, c.body.centerPoint.position) <= 2)
						{
							hitCreatures.Add(_parentCreature);
							break;
						}
                    }
                }

				// Blocking is judged from the group's origin x, not from the segment's position.
				float xPosition = this.transform.position.x;
				foreach (Creature creature in hitCreatures)
				{
					// A blocking creature takes no damage. Its shield shows the effects and
					// receives the blob's amount through OnBlockedDamage instead.
					if (creature.CanBlockDamageFromXPosition(xPosition))
					{
						Shield shield = creature.instantiatedShield;

						game.MakeGibsFly(shield.transform.position, explosionRadius);
						shield.DoOnBlockedLightningBoltCosmeticEffects();
						shield.OnBlockedDamage(damageBlob.amount);
					}
					else
					{
						CreatureBody creatureBody = creature.body;
						Vector3 creatureBodyPosition = creatureBody.centerPoint.position;

						game.MakeGibsFly(creatureBodyPosition, explosionRadius);

						InventoryItemID inventoryItemID;
						FactionID factionID;
						// Kill credit goes to the Lightning Orb item and the owner's faction when
						// a weapon owner exists. Without one, it is no item and the Dark faction.
						if (_parentCreature)
						{
							inventoryItemID = InventoryItemID.Weapon_LightningOrb;
							factionID = _parentCreature.Faction.id;
						}
						else
						{
							inventoryItemID = InventoryItemID.Null;
							factionID = FactionID.Dark;
						}

						LastHitInfo newLastHitInfo = new LastHitInfo(inventoryItemID, ElementID.Lightning, factionID);

						// The hit position is the new segment's origin. Blood and the forced
						// electric flash happen only when ReceiveDamage returns true.
						if (creature.creatureStruct.ReceiveDamage(_parentCreature, newLightningBolt.transform.position, damageBlob, parentTrap, newLastHitInfo))
						{
							game._SplashBlood(creatureBodyPosition, creatureBody.bloodType);

							bool doCosmeticFlash = true;
							bool force = true;
							creature.DoElectricDamageCosmeticEffects(doCosmeticFlash, force);
						}
					}
				}

				explodeEarly = true;
			}

			//  Is done?
			if (explodeEarly)
			{
				SetState_WaitingToFadeOut();
			}
			else
			{
				// With no hit and the target still present, Update adds the next segment once this
				// delay passes, up to maxBolts.
				timer.SetNewDuration(delayBetweenBolts);
			}
		}

		//--------------------------------------------------------------
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		private Creature ParentCreature
		{
			get { return parentWeapon?.ParentCreature; }
		}
		
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		private void SetState_WaitingToFadeOut()
		{
			// The creature state is returned to its pool as soon as the chain stops, before the
			// hold and fade run.
			instantiatedCreatureState?.ReturnCreatureStateToPool();

			state = LightningBoltGroupState.WaitingToFadeOut;
			timer.SetNewDuration(waitDuration);
		}

		//--------------------------------------------------------------
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		void Update()
		{
			switch (state)
			{
				case LightningBoltGroupState.CreatingLightningBolts:
					// This check runs once per frame, so at low frame rates segments arrive more
					// slowly than every 0.025 s.
					if (timer.IsDone)
					{
						if (lightningBolts.Count < maxBolts)
						{
							CreateLightningBolt();
						}
						else
						{
							SetState_WaitingToFadeOut();
						}
					}
					break;

				case LightningBoltGroupState.WaitingToFadeOut:
					if (timer.IsDone)
					{
						state = LightningBoltGroupState.FadingOut;
						timer.SetNewDuration(fadeOutDuration);
					}
					break;

				case LightningBoltGroupState.FadingOut:
					// Smoothstep progress from 0 to 1 moves both the core and the glow colour
					// toward the null colour. At 0.5, each is halfway there.
					float lerpValue = timer.PercentageDoneSmoothStep;

					Color colorNull = db.color_generic_null;
					Color colorA = Color.Lerp(db.color_generic_full, colorNull, lerpValue);
					Color colorB = Color.Lerp(db.color_lightningBolt_glow, colorNull, lerpValue);

					foreach (LightningBolt lightningBolt in lightningBolts)
					{
						lightningBolt.spriteRenderer.color = colorA;
						lightningBolt.glowSpriteRenderer.color = colorB;
					}

					if (timer.IsDone)
					{
						Destroy(gameObject);
					}
					break;
			}
		}
	}
}
