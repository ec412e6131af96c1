/*
 * Weapon wheel slot animation states, with Null at zero as default.
 */
namespace Tallowmere2
{
	public enum WeaponWheel2SlotState : byte
	{
		Null,
		Delay,
		Enlarging,
		Visible,
		Shrinking,
	}
}
