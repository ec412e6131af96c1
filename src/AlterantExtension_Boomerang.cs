/*
 * Launches a boomerang on each cast or swing, but only once the weapon is no longer waiting for
 * its previous boomerang. LaunchBoomerang creates the projectile, links it to the weapon by net ID
 * and marks the weapon as waiting. It then aims at the weapon's previously nearest creature, or at
 * a point 6 units ahead in the facing direction, and builds a BoomerangTrack along that path.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class AlterantExtension_Boomerang : AlterantExtension
	{
		[Header("AlterantExtension: AlterantExtension_Boomerang Weapon")]
		public Weapon weapon;
		public Trap trap;

		public AlterantExtension_Boomerang(Weapon newWeapon) {
			weapon = newWeapon;
		}

		public override void OnCastOrSwing(Creature targetCreature, SeedFactory seedFactory) {
			// Restoring runs before the waiting check, so any change it makes to
			// WaitingForBoomerangToReturn is seen on this same call.
			weapon.RestoreBoomerangIfNeeded();


			if (weapon.itemStruct.ThisWeaponStruct.WaitingForBoomerangToReturn) {
				return;
			}
			LaunchBoomerang(seedFactory);
		}

		private void LaunchBoomerang(SeedFactory seedFactory) {
			Creature creature = weapon.creature;
			creature.launchedProjectileThisFrame = true;
			Projectile projectilePrefab = weapon.itemStruct.ElementPair.element.BoomerangProjectilePrefab;


			Projectile projectile = Projectile.CreateProjectile(weapon, trap, projectilePrefab, seedFactory);
			if (!projectile) {
				return;
			}

			ProjectileStruct projectileStruct = projectile.ProjectileStruct;
			projectileStruct.parentWeaponNetID = weapon.itemStruct.netID;
			Vector2 spawnPosition = projectile.transform.position;
			projectile.spawnPosition = spawnPosition;

			WeaponStruct weaponStruct = weapon.itemStruct.ThisWeaponStruct;
			// Stores the projectile's net ID with the flag; later casts return early until the
			// flag is cleared.
			weaponStruct.SetWaitingForBoomerangToReturn_True(projectileStruct.netID);
			weaponStruct.element.EmitBoomerangReceiveSparks(7, spawnPosition);
			projectileStruct.boomerang_spawnPosition = spawnPosition;
			projectileStruct.boomerang_projectileState = BoomerangProjectileState.GoingToTarget;
			Creature targetCreature = creature.CurrentWeapon.previousNearestCreature;
			Vector2 targetPosition;

			if (targetCreature) {

				// --------------------------------------
				// Boomerang is going to a creature
				projectile.targetCreature = targetCreature;
				projectileStruct.boomerang_targetCreatureNetID = targetCreature.creatureStruct.netID;
				targetPosition = targetCreature.body.centerPoint.position;
			} else {

				// --------------------------------------
				// Boomerang is going to a position
				float positionX = creature.body.IsFacingWest ? -6f : 6f;
				targetPosition = spawnPosition.Plus(positionX, 0f);
			}

			// With no target creature the follow transform is null, so the track heads for the
			// fixed point.
			Transform followTransform = targetCreature ? targetCreature.body.centerPoint.transform : null;
			BoomerangTrack.CreateBoomerangTrack(spawnPosition, followTransform, targetPosition, projectile);
		}
	}
}
