/*
 * Byte waddle phases: Null, heading to A, heading to B.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LegWaddlerState : byte 
	{
		Null,

		GoingToA, 
		GoingToB,
	}
}
