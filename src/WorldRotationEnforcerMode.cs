namespace Tallowmere2
{
	/// <summary>
	/// determines how we enforce world rotation
	/// if regular, we will just enforce the rotation by shadowing the orignal parent's rotation
	/// </summary>
	public enum WorldRotationEnforcerMode : byte
	{
		/// <summary>
		/// this is stuff like arms, legs, weapon, shield, hat, groin shield, etc
		/// regular behaviour is to queue up these objects to update, then have the WorldPositionFixer fix them only in WORLD POSITION, after we update children
		/// </summary>
		Regular,
		/// <summary>
		/// projectiles get FAKED into children obejct stuff, luckily we wrote this for the one case where we need it
		/// </summary>
		WeaponFakeProjectile,
		/// <summary>
		/// A third mode kept apart from Regular and the fake projectile case.
		/// </summary>
		CreatureBodyNeck,
	}
}
