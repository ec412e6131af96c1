namespace Tallowmere2
{
	/// <summary>
	/// Unity physics layer numbers the code tests against. They must match the project's layer
	/// settings: 9 holds creature colliders and 11 projectiles (see ExplosionFactory).
	/// </summary>
	public enum Layer
	{
		Creature = 9,
		Projectile = 11,
	}
}
