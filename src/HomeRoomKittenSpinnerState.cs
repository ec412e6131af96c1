/*
 * Byte phases of the home-room kitten spinner, from Null to Done.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum HomeRoomKittenSpinnerState : byte 
	{
		Null,

		GoingUp,
		MidPause,
		Shaking,
		SpinningInPlace,
		GoingToWaypoint,
		Done,
	}
}
