/*
 * Weapon coating identifiers as ushort; only Null, value zero, is declared.
 */
namespace Tallowmere2
{
	public enum WeaponCoatingID : ushort
	{
		Null,
	}
}
