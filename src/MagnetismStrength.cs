/*
 * Byte magnetism strengths; Null is 0, Super 3.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum MagnetismStrength : byte
	{
		Null,
		Minor,
		Strong,
		Super,
	}
}
