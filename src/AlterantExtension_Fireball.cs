/*
 * Fires a fireball on each cast or swing, from a weapon or a trap. It then moves the projectile
 * profile's launch particle system to the projectile, orients it, and emits 20 particles. When the
 * weapon calls for extra projectiles, only one more fireball is added, at plus 20 degrees.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class AlterantExtension_Fireball : AlterantExtension
	{
		[Header("AlterantExtension: Fireball Weapon")]
		public Weapon weapon;
		public Trap trap;
		private const float MultishotAngle = 20;

		public AlterantExtension_Fireball(Weapon newWeapon) {
			weapon = newWeapon;
		}

		public AlterantExtension_Fireball(Trap newTrap) {
			trap = newTrap;
		}
			
		public override void OnCastOrSwing(Creature targetCreature, SeedFactory seedFactory) {

			Projectile projectilePrefab = weapon ? weapon.ProjectilePrefab : db.projectile_fireball;

			Projectile projectile = Projectile.CreateProjectile(weapon, trap, projectilePrefab, seedFactory);
			if (!projectile) {
				return;
			}

			ParticleSystem particlesOnLaunch = projectile.profile.onLaunchParticles;
			Transform particlesTransform = particlesOnLaunch.transform;
			particlesTransform.position = projectile.transform.position;
			// Ceiling traps tilt the particles to -240 on x. Everything else is rotated to 60 on y
			// when facing west and -60 otherwise, and each rotation is assigned only when it
			// differs from the current one.
			if (trap && trap.IsOnCeiling) {
				float value = -240;
				if (particlesTransform.localEulerAngles.x != value) {
					particlesTransform.localEulerAngles = new Vector3(value, 0, 0);
				}
			} else {
				// && binds tighter than ||, so either a weapon holder facing west or a trap facing
				// west selects 60 degrees.
				float rotationValue = weapon && weapon.creature.body.IsFacingWest || trap && trap.IsFacingWest ? 60f : -60f;
				if (particlesTransform.localEulerAngles.y != rotationValue) {
					particlesTransform.localEulerAngles = new Vector3(-180, rotationValue, 0);
				}
			}

			particlesOnLaunch.Emit(20);

			// Example: a main fireball at 30 degrees gets a single extra at 50.
			if (weapon && weapon.ShouldLaunchExtraProjectiles) {
				Transform projectileTransform = projectile.transform;
				Vector2 spawnPosition = projectileTransform.position;
				float extraProjRotation;
				Faction faction = null;

				extraProjRotation = projectileTransform.localEulerAngles.z + MultishotAngle;
				Projectile.CreateProjectile(weapon, projectilePrefab, seedFactory, spawnPosition, extraProjRotation, faction);
			}
		}
	}
}
