/*
 * Exclamation phases, Null at 0, then three stages numbered 1 to 3 as declared.
 */
namespace Tallowmere2
{
	public enum CreatureExclamationState : byte
	{
		Null,
		Enlarging,
		Showing,
		FadingOut,
	}
}
