/*
 * Fires an arrow on each cast or swing, using the weapon's own prefab or db's arrow prefab when
 * there is no weapon. When the weapon should launch extra projectiles, two more arrows are fired
 * from the same spawn point at plus and minus 20 degrees from the main arrow's z rotation.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class AlterantExtension_Bow : AlterantExtension
	{
		[Header("AlterantExtension: Bow")]
		public Weapon weapon;
		public Trap trap;
		private const float MultishotAngle = 20;

		public AlterantExtension_Bow(Weapon newWeapon) {
			weapon = newWeapon;
		}

		public AlterantExtension_Bow(Trap newTrap) {
			trap = newTrap;
		}

		public override void OnCastOrSwing(Creature targetCreature, SeedFactory seedFactory) {
			// Traps have no weapon, so they use the shared arrow prefab.
			Projectile projectilePrefab = weapon ? weapon.ProjectilePrefab : db.projectile_arrow;
			// With no prefab, only a warning is logged and nothing is fired.
			if (!projectilePrefab) { 
				Debug.LogWarning("WARNING: AlterantExtension_Bow.OnCastOrSwing: projectilePrefab is null");
				return;
			}

			Projectile projectile = Projectile.CreateProjectile(weapon, trap, projectilePrefab, seedFactory);
			if (projectile) {

				if (weapon) {
					if (weapon.ShouldLaunchExtraProjectiles) {
						Vector2 spawnPosition = projectile.transform.position;
						float extraProjRotation;
						Faction faction = null;

						// Example: a main arrow at 90 degrees gets extras at 110 and 70.
						extraProjRotation = projectile.transform.localEulerAngles.z + MultishotAngle;
						Projectile.CreateProjectile(weapon, projectilePrefab, seedFactory, spawnPosition, extraProjRotation, faction);

						extraProjRotation = projectile.transform.localEulerAngles.z - MultishotAngle;
						Projectile.CreateProjectile(weapon, projectilePrefab, seedFactory, spawnPosition, extraProjRotation, faction);
					}
					// Only weapons have a creature to flag; trap shots skip this.
					weapon.creature.launchedProjectileThisFrame = true;
				}
			}
		}
	}
}
