/*
 * Handles a Zaerie body's collisions. While it is alive, hits on layer 8 play a jump sound and
 * emit dust, at most once every 0.1 seconds. Once it is dead, the first hit on layer 8, 9 or 16
 * sets off a fire explosion with particles, a scorch decal and a sound, then slays the creature at
 * the contact point.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ZaerieCorpse : TallowBehaviour
	{
		[Header("Creature")]
		public CreatureBody creatureBody;

		[Header("Bool")]
		public bool hasCollided;

		const float ExplosionRadius = 1.60f;
		const float ExplosionForce = 1.50f;
		const float ExplosionYForce = 1.0f;
		public Timer bounceSoundTimer = new Timer();



		void OnCollisionEnter2D(Collision2D collision)
		{
			// hasCollided makes the explosion happen only once, and paused frames ignore
			// collisions.
			if (Time.timeScale <= 0.0f || hasCollided)
				return;

			var creature = creatureBody.creature;
			var creatureStruct = creature.creatureStruct;
			bool isAlive = creatureStruct.IsAlive;
			int layer = (int)collision.gameObject.layer;
			Vector2 position = transform.position;

			if (isAlive)
			{
				if (layer == 8 && bounceSoundTimer.IsDone)
				{
					bounceSoundTimer.SetNewDuration(0.10f);
					creatureBody.profile.jumpSoundProfile.PlaySoundEffect();
					game.dustClouds.EmitAtPosition(5, position);
				}
				// A living creature never reaches the explosion below.
				return;
			}

			switch (layer)
			{
				case 9:
				case 16:
				case 8:
				{
					hasCollided = true;

					game.yellowHitSparks.EmitAtPosition(25, position);
					game.electricSmokeParticlesBehind.EmitAtPosition(15, position);
					game.grenadeSparkParticles.EmitAtPosition(30, position);
					game.grenadeExplosionParticles.EmitAtPosition(3, position);
					db2.decalGroup_scorchMarks_always.CreateDecal(null, position, 0.0f, 1.0f);
					game.fireballContactGradient.EmitAtPosition(1, position);
					game.fireballCircleHitParticles.EmitAtPosition(1, position);

					db2.zaerieExplosionSound.PlaySoundEffect();

					// Radius 1.6 and force 1.5, with fire damage credited through the creature's
					// AlterantTracker.
					ExplosionFactory.CreateExplosion(position, ExplosionRadius, ExplosionForce, creature, null, new DamageBlob(creatureStruct.AlterantTracker, InventoryItemID.Null, db.element_fire), 0f, ExplosionType.Generic);

					// Falls back to the body's own position when the collision reports no contact
					// points.
					Vector2 slayPosition = collision.contactCount > 0 ? collision.GetContact(0).point : position;
					creature.Slay(slayPosition, forceZaerieExplosionNow: true);
					break;
				}
			}
		}
	}
}
