/*
 * Applies an explosion at a point. CreateExplosion leaves a scorch decal and gathers colliders
 * within the radius on layers 9, 11, 12, 14 and 19 into the game's shared non-allocating buffer.
 * It hands each collider to ProcessCollider, then adds a grenade vibration for each active human
 * player. ProcessCollider branches on layer: creatures take damage unless a raised shield faces
 * the blast, grenade-like projectiles get their destroy timer cut to 0.01 seconds, and gibs, ore
 * and mirrors are flung away from the centre.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ExplosionFactory : TallowBehaviour
	{
		public static void CreateExplosion(	Vector2 position,
											float radius,
											float explosionForce,
											Creature parentCreature,
											Projectile fromProjectile,
											DamageBlob damageBlob,
											float extraYForce,
											ExplosionType explosionType
										  )
		{
			Game game								= Game.Global;

			// create decal
			Database.Global.decalGroup_scorchMarks.CreateDecal(null, position, 0f, 1f);

			// raycast for creatures
			Collider2D[] colliders					= game.nonAllocColliders;
			// The call writes at most colliders.Length results into the shared buffer and returns
			// how many it wrote; colliders beyond that length are not reported.
			int amount								= Physics2D.OverlapCircleNonAlloc(position, radius, colliders, (1 << 9) | (1 << 11) | (1 << 12) | (1 << 14) | (1 << 19));
			for(int i = 0; i < amount; i++)
			{
				// Only the first amount entries belong to this call; later slots can still hold
				// colliders from earlier queries.
				ProcessCollider(colliders[i], position, radius, explosionForce, parentCreature, fromProjectile, damageBlob, extraYForce, explosionType);
			}

			// vibrate controllers
			foreach(Player player in game.activeHumanPlayers)
				player.AddVibration_GrenadeExplosion();
		}

		private static void ProcessCollider(	Collider2D collider,
												Vector2 explosionPosition,
												float explosionRadius,
												float explosionForce,
												Creature parentCreature,
												Projectile fromProjectile,
												DamageBlob damageBlob,
												float extraYForce,
												ExplosionType explosionType
											)
		{
			int layer								= collider.gameObject.layer;
			switch(layer)
			{
				case 9: // creature collider
				// ---------------------------------
					CreatureBody body					= collider.gameObject.GetComponent<CreatureCollider>().creatureBody;
					// The shield blocks only when it is raised and the blast is on the side the
					// body faces; for example, a body at x 5 facing west blocks a blast at x 3 but
					// not one at x 7.
					bool blockedByShield				= false;
					Shield shield						= body.creature.instantiatedShield;
					if(shield && shield.IsRaised)
					{
						if(body.IsFacingWest)
						{
							if(explosionPosition.x < body.transform.position.x)
								blockedByShield			= true;
						}
						else
						{
							if(explosionPosition.x > body.transform.position.x)
								blockedByShield			= true;
						}
					}
					
					if(blockedByShield)
					// shield raised and facing it!
					{
						// A block hands the damage amount to the shield and skips the damage, the
						// flinging, the blood and the grenade sound for this creature.
						shield.OnBlockedDamage(damageBlob.amount);
						break;
					}

					// not blocking!
					Vector2 position					= body.centerPoint.position;

					// With no parent creature the hit is credited to the Neutral faction.
					FactionID factionID					= (parentCreature) ? parentCreature.Faction.id : FactionID.Neutral;
					LastHitInfo lastHitInfo				= new LastHitInfo(InventoryItemID.Null, ElementID.Physical, factionID);
					Creature creature					= body.creature;

					// Flinging, the blood decal and the splash happen only when ReceiveDamage
					// reports that damage was taken.
					if(creature.creatureStruct.ReceiveDamage(parentCreature, explosionPosition, damageBlob, null, lastHitInfo))
					{
						Game.MakeCreatureFly(explosionPosition, explosionRadius, creature, explosionForce, extraYForce);
						Database.Global.decalGroup_bloodSplats.CreateDecal(null, position, 0f, 1f);
						Game.Global._SplashBlood(position, body.bloodType, BloodSplashIntensity.Default);
					}

					// The projectile's hit sound plays for every unblocked creature, whether or
					// not damage was taken.
					if(fromProjectile)
					// grenade!
					{
						fromProjectile.profile.onDealDamage_sound?.PlaySoundEffect();
					}
					else if(explosionType == ExplosionType.Bloat && body.id == CreatureBodyID.Bloat)
					// bloat-type creature explosion - start a death timer
					// - - - - - - - - - - - - - - - - - - - - - - - - - - - - -
					{
						// Only a non-projectile Bloat explosion reaching another Bloat body starts
						// that body's 0.25 second death countdown.
						CreatureState.AffectCreature(Database.Global.database2.creatureState_deathCountdown, creature, 0.25f);
					}

					break;

				case 11: // projectile
				// ----------------------------
					if(fromProjectile && collider == fromProjectile.thisCollider)
						break;
					
					// The exploding projectile's own collider was skipped just above; every other
					// grenade-like projectile in range gets its destroy timer cut to 0.01 seconds.
					Projectile projectile			= collider.GetComponent<Projectile>();
					if(projectile && projectile.ActsLikeGrenade)
						projectile.destroyTimer.SetNewDuration(0.01f);

					break;

				case 12: // gib
				// -------------------------
					Game.MakeGibFly(explosionPosition, explosionRadius, collider, explosionForce);
					break;

				case 14: // ore
				// -------------------------
					Game.MakeGibFly(explosionPosition, explosionRadius, collider, explosionForce);
					break;

				case 19: // mirror
				// -------------------------
					Game.MakeGibFly(explosionPosition, explosionRadius, collider, explosionForce);
					break;
			}
		}
	}
}
