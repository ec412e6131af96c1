/*
 * Waypoint use phases, Null at 0, then Lifting, ShowingFlare and Dropping as 1 to 3.
 */
namespace Tallowmere2
{
	public enum CreatureUsingWaypointState : byte
	{
		Null,
		Lifting,
		ShowingFlare,
		Dropping,
	}
}
