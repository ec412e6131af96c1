/*
 * Byte movement speed ranks: Null, then VerySlow 1 to VeryFast 5.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum MovementSpeedRankType : byte
	{
		Null,
		VerySlow,
		Slow,
		Average,
		Fast,
		VeryFast,
	}
}
