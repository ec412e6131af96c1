/*
 * Damage profiles in a byte, Null 0 through Deathstrike 5.
 */
namespace Tallowmere2
{
	public enum DamageProfileID : byte
	{
		Null,
		GenericCrit,
		PinwheelTrap,
		KnockbackProfile,
		Debuff,
		Deathstrike,
	}
}
