/*
 * Waddler states pairing up or down movement with west or east.
 */
namespace Tallowmere2
{
	public enum WaddlerState : byte
	{
		Null,
		GoingUpWest,
		GoingDownWest,
		GoingUpEast,
		GoingDownEast,
	}
}
