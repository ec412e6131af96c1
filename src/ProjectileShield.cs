/*
 * Builds the spinning ring of fake projectiles around a projectile that carries a shield struct,
 * one fake per entry in its fakeProjectiles array. Each fake is switched on or off from its flag
 * and slides from the matching stick of the parent spinner to its new stick. The shield can later
 * emit death particles for its fakes and destroy itself.
 */
using UnityEngine;

namespace Tallowmere2 {
public class ProjectileShield : TallowBehaviour
{
	const float worldLerpDuration = 0.35f;
	
	[Header("Projectile Shield")]
	public DynamicObjectSpinner dynamicObjectSpinner;
	
	/// <summary>
	/// parentSpinner.currentSticks must hold at least as many sticks as the struct has entries,
	/// since parent stick i is paired with fake i.
	/// </summary>
	public static void CreateProjectileShieldForProjectile(Projectile projectile, DynamicObjectSpinner parentSpinner) {
		// Skip if a shield already exists
		if (projectile.currentProjectileShield)
			return;
		
		Database db = Database.Global;
		ProjectileShield projectileShield = Instantiate(db.projectileShield);
		projectile.currentProjectileShield = projectileShield;
		projectileShield.dynamicObjectSpinner.transformToFollow = projectile.transform;

		const float stickLength = 0.8f;
		
		if (projectile.ProjectileStruct != null) {
			ProjectileShieldStruct projectileShieldStruct = projectile.ProjectileStruct.projectileShieldStruct;
			
			for (byte i=0; i<projectileShieldStruct.fakeProjectiles.Length; i++) {
				FakeProjectile fakeProjectile = db.CreateFakeProjectile(projectileShieldStruct.fakeProjectileID);
				// Enable it if needed
				bool on = projectileShieldStruct.fakeProjectiles[i];
				fakeProjectile.SetActiveAsNeeded(on);
				
				// Add to the spinner
				const bool affectsCreatureSpinRate = false;
				DynamicStick projectileStick = projectileShield.dynamicObjectSpinner.AddObject(fakeProjectile, stickLength, affectsCreatureSpinRate);
				DynamicStick parentStick = parentSpinner.currentSticks[i];
				
				// Starts at the parent stick's current world position and moves to the new stick's
				// point over 0.35 seconds.
				fakeProjectile.worldPositionLerper.BeginLerping(parentStick.objectPoint.position, projectileStick.objectPoint, worldLerpDuration);
				fakeProjectile.InitFakeProjectile(null, projectile, parentStick);
			}
		}
	}

	/// <summary>
	/// Only emits death particles for each stick's fake projectile; the sticks stay on the spinner.
	/// </summary>
	public void DestroyFakeProjectiles() {
		foreach (DynamicStick dynamicStick in dynamicObjectSpinner.currentSticks) {
			FakeProjectile fakeProjectile = dynamicStick.FakeProjectile;
			if (fakeProjectile)
				fakeProjectile.EmitDeathParticles();
		}
	}

	/// <summary>
	/// Destroys the GameObject outright; nothing is kept for reuse.
	/// </summary>
	public void ReturnToPool() {
		Destroy(gameObject);
	}
}
}
