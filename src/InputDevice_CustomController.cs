using UnityEngine;
using InControl;

namespace Tallowmere2
{
	/// <summary>
	/// A gamepad that carries a display name and the InControl meta string of its active device.
	/// </summary>
	public class InputDevice_CustomController : InputDevice
	{
		[Header("Custom Controller")]
		public CustomString customString_controllerName;   // InControl via XInputdotnet doesn't give us the name unfortunately, and this may not even work on other OS's (in which case, set string manually in inspector) // UPDATE: TallowInputDevice sets this
		public string inControl_activeDeviceMeta;          // "XInput Controller" or "Generic Controller"; which apparently can be used for custom devices, to see which device is being used
	}
}
