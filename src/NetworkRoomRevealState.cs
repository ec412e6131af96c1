/*
 * Byte room reveal states; the default 0 is HaveNotToldServerWeAreReady.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum NetworkRoomRevealState : byte
	{
		HaveNotToldServerWeAreReady,
		WaitingForEveryoneToBeReady,
		EveryoneIsReady,
	}
}
