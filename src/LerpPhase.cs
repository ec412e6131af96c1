/*
 * Byte lerp directions: Null, A to B, B to A.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LerpPhase : byte
	{
		Null,
		AToB,
		BToA, 
	}
}
