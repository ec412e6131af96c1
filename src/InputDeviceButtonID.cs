/*
 * Byte gamepad button identifiers with Null at 0, face buttons 1 to 4, then Select, Start, bumpers
 * and triggers, and four directions each for d-pad and both sticks.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum InputDeviceButtonID : byte
	{
		Null,

		Action1,
		Action2,
		Action3,
		Action4,

		Select,
		Start,

		LeftBumper,
		LeftTrigger,
		RightBumper,
		RightTrigger,

		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,

		LeftStickUp,
		LeftStickDown,
		LeftStickLeft,
		LeftStickRight,

		RightStickUp,
		RightStickDown,
		RightStickLeft,
		RightStickRight,
	}
}
