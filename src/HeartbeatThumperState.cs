/*
 * Byte heartbeat animation phases: two enlarge/shrink pairs then Pause.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum HeartbeatThumperState : byte
	{
		Null,

		Enlarging1,
		Shrinking1,

		Enlarging2,
		Shrinking2,

		Pause,
	}
}
