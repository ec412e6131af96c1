/*
 * Byte client intentions: Null, or connecting to relay as host or client.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum NetworkClientIntentionID : byte
	{
		Null,
		ConnectingToRelayServerAsHost,
		ConnectingToRelayServerAsClient,
	}
}
