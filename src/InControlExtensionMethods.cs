/*
 * Extension methods on InControl devices that Platform relies on: one any-input test covering
 * buttons, sticks and D-pad, a lookup that maps a device to one of the current platform's device
 * prefabs, and a helper that sets a single press threshold on every axis control the device has.
 */
using InControl;
using System;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{
	public static class InControlExtensionMethods
	{
		public static bool AnyButtonOrDirectionWasPressed(this InControl.InputDevice icDevice)
		{
			// Each stick direction and D-pad direction counts, so nudging a stick registers as
			// input just like a button press.
			return
				icDevice.AnyButtonWasPressed 				||
				icDevice.CommandWasPressed 					||
				icDevice.LeftStickUp.WasPressed 			||
				icDevice.LeftStickDown.WasPressed 			||
				icDevice.LeftStickLeft.WasPressed 			||
				icDevice.LeftStickRight.WasPressed 			||
				icDevice.DPadUp.WasPressed 					||
				icDevice.DPadDown.WasPressed 				||
				icDevice.DPadLeft.WasPressed 				||
				icDevice.DPadRight.WasPressed				||
				icDevice.RightStickUp.WasPressed			||
				icDevice.RightStickDown.WasPressed			||
				icDevice.RightStickLeft.WasPressed			||
				icDevice.RightStickRight.WasPressed
			;
		}

		public static InputDevice T2InputDevicePrefab(this InControl.InputDevice icDevice)
		{
			Platform bottle = App.Global.currentPlatform;

			// Find the first secondary match
			foreach (InputDevice prefab in bottle.secondaryInputDevicePrefabs)
			{
				// This is a plain substring test on the lowercased device name. An uppercase
				// letter in regexCheck can therefore never match. The first prefab in array order
				// wins when several match.
				if (icDevice.Name.ToLower().Contains (prefab.regexCheck))
				{
					return prefab;
				}
			}

			// Else default to gamepad
			return bottle.defaultInputDevicePrefab_gamepad;
		}

		public static void SetStickThresholds(this InControl.InputDevice icDevice, float threshold)
		{
			foreach (InControl.InputControlType t2InputControlType in Database.Global.inControlInputControlTypes_axes)
			{
				if (icDevice.HasControl (t2InputControlType))
				{
					// Only controls the device actually has are changed; with a threshold of 0.5,
					// an axis counts as pressed only past halfway.
					icDevice.GetControl(t2InputControlType).StateThreshold = threshold;
				}
			}
		}
	}
}
