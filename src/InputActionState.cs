/*
 * Byte input action states: Null, Down, Held, Up, in that order.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum InputActionState : byte
	{
		Null, Down, Held, Up,
	}
}
