/*
 * World event identifiers as ushort, with Null at zero as default.
 */
namespace Tallowmere2
{
	public enum WorldEventID : ushort
	{
		Null,
		HomeRoomRitual,
		DemoEnd_LadyTHasDeparted,
	}
}
