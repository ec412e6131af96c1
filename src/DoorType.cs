/*
 * Two door kinds; Regular is 0 and the default.
 */
namespace Tallowmere2
{
	public enum DoorType : byte
	{
		Regular,
		Special,
	}
}
