/*
 * Byte glyph identifiers for gamepad and touchscreen prompts, numbered by declaration order from
 * Null at 0. Later members are not grouped by device: PlayStation and touchscreen glyphs appear in
 * several separate runs.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum InputDeviceGlyphID : byte
	{
		Null,

		A_Green,
		B_Red,
		X_Blue,
		Y_Yellow,
		Cross_Blue,
		Circle_Red,

		LeftStick_XboxOne,
		LeftStickUp_XboxOne, 
		LeftStickDown_XboxOne,
		LeftStickLeft_XboxOne,
		LeftStickRight_XboxOne,

		LeftBumper_XboxOne, 
		RightBumper_XboxOne,
		
		LeftTrigger_XboxOne,
		RightTrigger_XboxOne,

		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,

		RightStickUp_XboxOne,
		RightStickDown_XboxOne,
		RightStickLeft_XboxOne,
		RightStickRight_XboxOne,

		StartTriangle,
		SelectTriangle,

		Touchscreen_Back,
		Touchscreen_Forward,
		Touchscreen_Confirm,
		Touchscreen_Plus,
		Touchscreen_Close,
		Touchscreen_Reload,

		/// <summary>
		/// Follows Touchscreen_Reload, so values continue from 32 at 33.
		/// </summary>
		Triangle_Green,
		Square_Pink,

		R1,
		L1,
		R2,
		L2,

		Share_PlayStation,
		Options_PlayStation,

		/// <summary>
		/// Touchscreen glyphs resume here at 43 after the PlayStation run.
		/// </summary>
		Touchscreen_Minus,
		Touchscreen_Cog,
		Touchscreen_Play,
		Touchscreen_DPad,
		Touchscreen_Warning,
		Touchscreen_External,
		Touchscreen_Inspect,
	}
}
