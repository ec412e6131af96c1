/*
 * Door phases in a byte, Null 0 through Open 4.
 */
namespace Tallowmere2
{
	public enum DoorState : byte
	{
		Null,
		Closed,
		Unlocking,
		Opening,
		Open,
	}
}
