/*
 * Byte client connection states; the default 0 is NotConnected.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum NetworkClientConnectionState : byte
	{
		NotConnected, Starting, Connecting, Connected,
	}
}
