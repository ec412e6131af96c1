/*
 * Byte phases of a soul gib's movement, with Null at 0.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum GibSoulState : byte
	{
		Null,
		
		MovingToNearbyPosition,
		Pausing,
		MovingToCreature,
	}
}
