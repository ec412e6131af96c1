/*
 * Byte flipper phases: Null, flipping west, or flipping east.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum FlipperState : byte
	{
		Null,
		FlippingWest,
		FlippingEast,
	}
}
