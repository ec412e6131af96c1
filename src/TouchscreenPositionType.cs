/*
 * Picks the X or Y touchscreen coordinate; X is zero and default.
 */
namespace Tallowmere2
{
	public enum TouchscreenPositionType : byte
	{
		X,
		Y,
	}
}
