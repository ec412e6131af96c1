/*
 * Byte position lerper modes; the default 0 is Default.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LocalPositionLerperMode : byte
	{
		Default,
		ForChestFakeObject,
	}
}
