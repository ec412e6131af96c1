/*
 * Ushort projectile identifiers, with Leaf at 1 after Null.
 */
namespace Tallowmere2
{
	public enum FakeProjectileID : ushort
	{
		Null,
		Leaf,
	}
}
