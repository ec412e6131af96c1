/*
 * Byte network confirmations, with Null at 0.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum NetworkConfirmationID : byte
	{
		Null,
		PeerAddedToServerOkay,
		GameCreatedOkay,
		EveryoneIsReady,
	}
}
