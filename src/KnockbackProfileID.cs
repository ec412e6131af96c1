/*
 * Byte knockback profiles: Null, then Weak, Strong and Super.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum KnockbackProfileID : byte
	{
		Null,

		Weak,
		Strong,
		Super,
	}
}
