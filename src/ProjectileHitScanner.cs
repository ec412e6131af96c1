/*
 * Sweeps a circle each frame from the last recorded position to the current one, so targets passed
 * between frames are still found, and handles creatures on layer 9 and shields on layer 10. The
 * attacker is parentCreature or, failing that, the parent projectile's creature. Each enemy's
 * NetID is recorded so it takes damage once, and blocked hits are sent to the shield instead. When
 * the parent projectile is gone and something was struck, the parent stick goes back to its pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2 {
public class ProjectileHitScanner : TallowBehaviour
{
	/// <summary>
	/// Bits 9 and 10, the two layers the loop below tells apart.
	/// </summary>
	const int CreatureAndShieldCollisionMask = (1 << 9) | (1 << 10);

	[Header("Projectile Hit Scanner")]
	public CircleCollider2D circleCollider;
	public Element element;

	[Header("Assigned @ Runtime")]
	public Vector2 positionLastFrame;
	public Creature parentCreature;
	public Projectile parentProjectile;
	public DynamicStick parentStick;
	
	public HashSet<NetID> hashSet_creatureNetIDsThatHaveBeenHit = new HashSet<NetID>();

	void Update() {
		// While paused or during a room transition nothing is swept and positionLastFrame isn't
		// advanced, so the next sweep starts from the older position; the missing-creature return
		// below skips the update the same way.
		if (Time.timeScale <= 0f || !game.dungeonRoomTransitioner.CreaturesCanReceiveDamage)
			return;
		
		Vector2 position = transform.position;
		float radius = Projectile.GetRadius(circleCollider);
		Vector2 direction = Projectile.GetDirection(positionLastFrame, position);
		float distance = Vector2.Distance(positionLastFrame, position);

		RaycastHit2D[] ho = game.nonAllocRaycastHits;
		// Results go into the shared game buffer, so hits beyond its length are dropped and the
		// buffer is valid only until the next cast.
		int hits = Physics2D.CircleCastNonAlloc(positionLastFrame, radius, direction, ho, distance, CreatureAndShieldCollisionMask);

		if (hits > 0) {
			bool pushingProjectileBackwards = false;
			Creature creature = (parentCreature) ? (parentCreature) : ((parentProjectile) ? (parentProjectile.parentCreature) : (null));
			if (!creature)
				return;

			for (int i=0; i<hits; i++) {
				RaycastHit2D hit = ho[i];
				Collider2D collider = hit.collider;
				Shield shield = null;

				int layer = collider.gameObject.layer;
				if (layer == 9) {
					CreatureCollider creatureCollider = collider.GetComponent<CreatureCollider>();
	
					Creature otherCreature = creatureCollider ? (creatureCollider.creatureBody.creature) : (null);
					if (otherCreature && otherCreature.IsAlive && creature && (creature.OpposingFaction == otherCreature.Faction)) {
						// Is on the opposing faction.  We could hit this thing!
						pushingProjectileBackwards = true;

						// Skip this if we've already counted this creature as hit
						NetID netID = otherCreature.creatureStruct.netID;
						// The flag above is set before this check, so an enemy hit earlier still
						// leads to the pool return below; only its damage is skipped.
						if (hashSet_creatureNetIDsThatHaveBeenHit.Contains(netID))
							continue;

						hashSet_creatureNetIDsThatHaveBeenHit.Add(netID);

						// A creature that can block from this X position routes the hit to its own
						// shield through the shield branch below instead of taking damage.
						if (otherCreature.CanBlockDamageFromXPosition(position.x)) {
							shield = otherCreature.instantiatedShield;
						} else {
							// Go!
							DamageBlob damageBlob = CreateDamageBlob(parentProjectile, creature);
							LastHitInfo lastHitInfo = new LastHitInfo(damageBlob.parentWeaponItemID, element.id, creature.Faction.id);
							bool tookDamage = otherCreature.creatureStruct.ReceiveDamage(creature, position, damageBlob, null, lastHitInfo);

							if (tookDamage) {
								Vector2 hitPoint = hit.point;
								const byte totalYellowHitSparks = 7;
								game.yellowHitSparks.EmitAtPosition(totalYellowHitSparks, hitPoint);
								game.SplashBloodAndCreateDecal(hitPoint, otherCreature.body.bloodType);
							}
						}
					}
				} else if (layer == 10) {
					shield = collider.GetComponent<Shield>();
					// Shields of the attacker's own faction are ignored, and the flag isn't set
					// for them.
					if (shield.ParentCreature.Faction == creature.Faction) {
						continue;
					}
				}
				
				if (shield) {
					DamageBlob damageBlob = CreateDamageBlob(parentProjectile, creature);
					pushingProjectileBackwards = true;
					// The full damage amount is reported to the shield as blocked.
					shield.OnBlockedDamage(damageBlob.amount);
				}
			}

			// If our parent projectile is dead, return this to the pool
			if (pushingProjectileBackwards && !parentProjectile) {
				parentStick.FakeProjectile?.EmitDeathParticles();
				const bool playEffects = true;
				parentStick.ReturnToPool(playEffects);
			}
		}
		
		positionLastFrame = position;
	}
	
	/// <summary>
	/// With a parent projectile, copies its damage amount and element and tags its weapon item;
	/// otherwise uses the creature's AlterantTracker as the amount, with no weapon item and the
	/// physical element.
	/// </summary>
	DamageBlob CreateDamageBlob(Projectile parentProjectile, Creature _parentCreature) {
		// Trace back the damage blob from our parent projectile, or the one provided
		if (parentProjectile) {
			// Return the damage blob from the projectile
			DamageBlob parentDamageBlob = parentProjectile.DamageBlob;
			return new DamageBlob(parentDamageBlob.amount, parentProjectile.parentWeaponItemID, parentDamageBlob.element);
		}
		
		// Return a damage blob from the creature, instead
		return new DamageBlob(_parentCreature.creatureStruct.AlterantTracker, InventoryItemID.Null, db.element_physical);
	}
}
}
