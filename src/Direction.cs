/*
 * None at 0, then eight compass points numbered 1 to 8 clockwise from North.
 */
namespace Tallowmere2
{
	public enum Direction : byte
	{
		None,
		North,
		NorthEast,
		East,
		SouthEast,
		South,
		SouthWest,
		West,
		NorthWest,
	}
}
