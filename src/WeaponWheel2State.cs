/*
 * Weapon wheel visibility states and their transitions, with Null at zero.
 */
namespace Tallowmere2
{
	public enum WeaponWheel2State : byte
	{
		Null,
		BecomingVisible,
		Visible,
		BecomingHidden,
	}
}
