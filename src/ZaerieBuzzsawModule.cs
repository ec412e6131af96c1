/*
 * Gives a melee weapon contact damage. Each call checks the creatures overlapping the weapon's
 * circle collider and damages each one at most once per cooldown, tracked by the creature's NetID.
 * Weapon.OnUpdate calls OnWeaponUpdate each frame for weapons that expose this module and have no
 * hunter-mark area module. If the target can block from the owner's side, its shield absorbs the
 * hit, a longer cooldown starts and the owner is pushed away instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class ZaerieBuzzsawModule : TallowBehaviour
	{
		[Header("Zaerie Buzzsaw")]
		public MeleeWeapon weapon;

		[Header("Assigned @ Runtime")]
		private Dictionary<NetID, Timer> dict_creatureNetIDs_timers = new Dictionary<NetID, Timer>();
		/// <summary>
		/// Scratch list reused on each call, because entries cannot be removed from the dictionary
		/// while it is being enumerated.
		/// </summary>
		private List<NetID> creatureNetIDsToRemove = new List<NetID>();

		/// <summary>
		/// Cooldown after a damaging hit; the longer one below follows a shield block.
		/// </summary>
		const float creatureHitDelay = (float)0.6;
		const float creatureHitDelay_long = (float)1.5;
		//========================================================================================================================
		public void OnWeaponUpdate()
		{
			if (!this.weapon)
			{
				return;
			}

			foreach (KeyValuePair<NetID, Timer> item in this.dict_creatureNetIDs_timers)
			{
				if (item.Value.IsDone)
				{
					this.creatureNetIDsToRemove.Add(item.Key);
				}
			}

			while (this.creatureNetIDsToRemove.Count > 0)
			{
				int index = this.creatureNetIDsToRemove.Count - 1;
				this.dict_creatureNetIDs_timers.Remove(this.creatureNetIDsToRemove[index]);
				this.creatureNetIDsToRemove.RemoveAt(index);
			}

			Vector2 position = this.transform.position;
			Collider2D[] colliders_s = this.game.nonAllocColliders;
			// Hits are written into a shared buffer.
			int hitCount = Physics2D.OverlapCircleNonAlloc(position, Projectile.GetRadius(this.weapon.circleCollider), colliders_s, (int)LayerMaskIndex.Creature);
			if (hitCount > 0)
			{
				Creature parentCreature = this.weapon.ParentCreature;
				if (!parentCreature)
				{
					return;
				}

				CreatureBody body = parentCreature.body;
				if (!body)
				{
					return;
				}

				CreatureStruct creatureStruct = parentCreature.creatureStruct;
				if (creatureStruct == null)
				{
					return;
				}

				for (int i = 0; i < hitCount; i++)
				{
					Collider2D hitCollider = colliders_s[i];
					if (!hitCollider)
					{
						continue;
					}

					CreatureCollider creatureCollider = hitCollider.GetComponent<CreatureCollider>();
					if (!creatureCollider)
					{
						continue;
					}

					CreatureBody creatureBody = creatureCollider.creatureBody;
					if (!creatureBody || creatureBody == parentCreature.body)
					{
						continue;
					}

					Creature creature = creatureBody.creature;
					if (!creature)
					{
						continue;
					}

					CreatureStruct targetCreatureStruct = creature.creatureStruct;
					if (targetCreatureStruct == null)
					{
						continue;
					}

					NetID netID = targetCreatureStruct.netID;
					// Once a creature's timer is added, this also stops a creature with several
					// colliders in the overlap from being hit again in the same call.
					if (this.dict_creatureNetIDs_timers.ContainsKey(netID))
					{
						continue;
					}

					Vector2 parentCenter = body.centerPoint.position;
					Vector2 targetCenter = creatureBody.centerPoint.position;
					DamageBlob damage = new DamageBlob(creatureStruct.AlterantTracker, this.weapon.itemID, this.weapon.Element);
					float parentX = parentCenter.x;
					// Blocking is judged from the owner's x position, so only a shield that can
					// block from the owner's side absorbs the hit.
					if (creature.CanBlockDamageFromXPosition(parentX))
					{
						creature.instantiatedShield.OnBlockedDamage(damage.amount);
						AddTimer(creature.creatureStruct.netID, creatureHitDelay_long);
						Rigidbody2D rigidbody2D = body.thisRigidbody;
						Vector2 velocity = rigidbody2D.velocity;
						float targetX = targetCenter.x;
						// The owner's horizontal speed is turned away from the target and
						// increased by 0.5. For example, an owner at x=3, a target at x=1 and a
						// velocity.x of -2 give 2.5. Equal x positions leave it unchanged, and y
						// always gains 0.5.
						if (parentX > targetX)
						{
							velocity.x = Mathf.Abs(velocity.x) + 0.5f;
							rigidbody2D.AddTorque(0.5f, ForceMode2D.Impulse);
						}
						else if (parentX < targetX)
						{
							velocity.x = (0f - Mathf.Abs(velocity.x)) - 0.5f;
							rigidbody2D.AddTorque(0.5f, ForceMode2D.Impulse);
						}
						velocity.y += 0.5f;
						rigidbody2D.velocity = velocity;
						if (this.device.IsOnline && this.device.HasAIAuthority)
						{
							creatureStruct.SendZaerieRotationToServerIfNeeded();
						}
					}
					else
					{
						// Effects appear midway between the module and the target; for example,
						// (0,0) and (2,4) give (1,2).
						Vector2 hitPoint = Vector2.Lerp(position, targetCenter, 0.5f);
						LastHitInfo lastHitInfo = new LastHitInfo((InventoryItemID)1013, (ElementID)7, (FactionID)3);
						// Cooldown, sound and effects apply only when the damage is accepted, so a
						// rejected hit is tried again on the next call.
						if (targetCreatureStruct.ReceiveDamage(parentCreature, parentCenter, damage, null, lastHitInfo))
						{
							if ((bool)this.weapon)
							{
								this.weapon.profile.weapon_swingSoundProfile.PlaySoundEffect();
							}
							this.game.SplashBloodAndCreateDecal(hitPoint, creatureBody.bloodType);
							AddTimer(netID, creatureHitDelay);
							this.game.yellowHitSparks.EmitAtPosition(25, hitPoint);
						}
					}
				}
			}
		}
		/// <summary>
		/// Dictionary.Add throws on an existing key; both callers are reached only after the
		/// ContainsKey check for the same NetID.
		/// </summary>
		private void AddTimer(NetID creatureNetID, float delay)
		{
			Timer timer = new Timer();
			timer.SetNewDuration(delay);
			this.dict_creatureNetIDs_timers.Add(creatureNetID, timer);
		}
	}
}
