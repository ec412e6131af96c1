/*
 * Byte input device identifiers; Null is 0, then keyboard, gamepad families, touchscreen and
 * CustomController at 10.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum InputDeviceID : byte
	{
		Null,

		GenericKeyboard,
		MicrosoftXbox360Controller,
		MicrosoftXboxOneController,
		SonyPlayStation3Controller,
		SonyPlayStation4Controller,
		AppleMFiController,
		ValveSteamController,
		NintendoSwitchJoyCon,
		GenericTouchscreen,
		CustomController,
	}
}
