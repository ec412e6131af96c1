/*
 * Byte leg sides; an unset field reads as Left.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LegPosition : byte
	{
		Left,
		Right,
	}
}
