/*
 * Fires a firewave once a cast or swing finishes, not when it starts. Like the fireball, it
 * orients the launch particles, here emitting 10. With multishot it adds two extra waves at plus
 * and minus 20 degrees.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class AlterantExtension_Firewave : AlterantExtension
	{
		[Header("AlterantExtension: Firewave")]
		public Weapon weapon;
		public Trap trap;
		private const float MultishotAngle = 20;

		public AlterantExtension_Firewave(Weapon newWeapon) {
			weapon = newWeapon;
		}

		public AlterantExtension_Firewave(Trap newTrap) {
			trap = newTrap;
		}

		/// <summary>
		/// The weapon parameter hides the field, so the prefab choice, projectile creation and
		/// multishot check all use the argument. When the argument is null, db's firewave prefab is
		/// used.
		/// </summary>
		public override void OnFinishedCastingOrSwinging(Creature targetCreature, SeedFactory seedFactory, Weapon weapon) {

			Projectile projectilePrefab = weapon ? weapon.ProjectilePrefab : db.projectile_firewave;

			Projectile projectile = Projectile.CreateProjectile(weapon, trap, projectilePrefab, seedFactory);
			if (!projectile) {
				return;
			}

			ParticleSystem particlesOnLaunch = projectile.profile.onLaunchParticles;
			particlesOnLaunch.transform.position = projectile.transform.position;
			// Same orientation rule as the fireball: -240 on x for ceiling traps, otherwise 60 or
			// -60 on y depending on facing west.
			if (trap && trap.IsOnCeiling) {
				float value = -240;
				if (particlesOnLaunch.transform.localEulerAngles.x != value) {
					particlesOnLaunch.transform.localEulerAngles = new Vector3(value, 0, 0);
				}
			} else {
				float rotationValue = weapon && weapon.creature.body.IsFacingWest || trap && trap.IsFacingWest ? 60f : -60f;
				if (particlesOnLaunch.transform.localEulerAngles.y != rotationValue) {
					particlesOnLaunch.transform.localEulerAngles = new Vector3(-180, rotationValue, 0);
				}
			}
			particlesOnLaunch.Emit(10);

			if (weapon && weapon.ShouldLaunchExtraProjectiles) {
				Transform projectileTransform = projectile.transform;
				Vector2 spawnPosition = projectileTransform.position;
				float extraProjRotation;
				Faction faction = null;

				// Example: a main wave at 0 degrees gets extras at 20 and -20.
				extraProjRotation = projectileTransform.localEulerAngles.z + MultishotAngle;
				Projectile.CreateProjectile(weapon, projectilePrefab, seedFactory, spawnPosition, extraProjRotation, faction);

				extraProjRotation = projectileTransform.localEulerAngles.z - MultishotAngle;
				Projectile.CreateProjectile(weapon, projectilePrefab, seedFactory, spawnPosition, extraProjRotation, faction);
			}
		}
	}
}
