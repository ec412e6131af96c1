/*
 * Waits for the projectile's owner timer to finish or lack a duration, then turns collision back
 * on between the projectile and its parent creature's main collider and disables itself; a missing
 * ProjectileStruct also disables it at once.
 */
namespace Tallowmere2 {
using UnityEngine;

public class ProjectileParentCollisionEnabler : TallowBehaviour 
{
	[Header("ProjectileParentCollisionEnabler")]
	public Projectile projectile;
	
	void Update() {
		ProjectileStruct myStruct = projectile.ProjectileStruct;
		if (myStruct == null) {
			enabled = false;
			return;
		}

		Timer timer = myStruct.ownerTimer;                  
		if (timer.IsDone || !timer.HasDuration) {
			// Deactivate
			Collider2D collider = projectile.thisCollider;
			if (collider) {
				Collider2D creatureCollider = projectile.parentCreature.body.MainCreatureCollider.thisCollider;
				if (creatureCollider)
					Physics2D.IgnoreCollision(collider, creatureCollider, false);
			}
			
			enabled = false;
		}
	}
}
}
