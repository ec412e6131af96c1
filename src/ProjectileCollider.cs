/*
 * Links a projectile's collider GameObject back to its owning Projectile.
 */
using UnityEngine;

namespace Tallowmere2 {
public class ProjectileCollider : TallowBehaviour
{
	[Header("Projectile Collider")]
	public Projectile projectile;
}
}
