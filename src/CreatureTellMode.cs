/*
 * Tell display modes in a byte: Null 0, Showing 1, FadingOut 2.
 */
namespace Tallowmere2
{
	public enum CreatureTellMode : byte
	{
		Null,
		Showing,
		FadingOut,
	}
}
