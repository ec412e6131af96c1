/*
 * Byte device assigner phases: Null, listening, or confirm animation.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum InputDeviceAssignerState : byte
	{
		Null, ListeningForInput, ShowingConfirmAnimation,
	}
}
