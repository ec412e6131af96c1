/*
 * Byte mini warning kinds; the default 0 is GenericRed.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum MiniWarningType : byte
	{
		GenericRed,
		PlayerWantsToUseWaypoint,
		PlayerWantsToAdvance,
		PlayerWantsToGoBack,
	}
}
