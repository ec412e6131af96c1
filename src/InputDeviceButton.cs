/*
 * Tracks one button of an input device frame by frame. Update copies the pressed state of the
 * device's InControl control from the profile's list into isDown and isHeld. A companion component
 * added in Awake clears both flags in its LateUpdate, so IsDown and IsHeld read true only between
 * this Update and that LateUpdate in the same frame.
 */
using UnityEngine;
using InControl;

namespace Tallowmere2
{
	public class InputDeviceButton : MonoBehaviour
	{
		[Header("InputDeviceButton")]
		public InputDeviceButtonProfile buttonProfile;
		public InputDeviceGlyphProfile glyphProfile;
		[Header("Parent Input Device")]
		public InputDevice inputDevice;


		[Header("Assigned @ Runtime")]
		[SerializeField]
		private bool isDown;
		[SerializeField]
		private bool isHeld;


		void Awake()
		{
			// Adds the companion only when none is present, so the button never gets two
			// resetters.
			if (GetComponent<InputDeviceButton_LateLateUpdate>() == null)
			{
				gameObject.AddComponent<InputDeviceButton_LateLateUpdate>().parentButton = this;
			}
		}


		public bool IsDown
		{
			get
			{
				return isDown;
			}
		}


		public bool IsHeld
		{
			get
			{
				return isHeld;
			}
		}


		public bool IsStartButton
		{
			get
			{
				return ID == InputDeviceButtonID.Start;
			}
		}
		public InputDeviceButtonID ID
		{
			get
			{
				return buttonProfile.buttonID;
			}
		}


		public void Verify()
		{
			if ( ! buttonProfile)
			{
				Debug.LogWarning("WARNING: InputDeviceButton " + gameObject.name + " does not have a buttonProfile set!", gameObject);
			}
		}


		public void Update()
		{
			InControl.InputDevice inControlInputDevice = inputDevice.inControlInputDevice;
			if (inControlInputDevice != null)
			{
				InputControlType[] array = buttonProfile.inControlInputControlTypes;
				// Only the first listed control type the device has is read; later types are
				// ignored even if pressed.
				foreach (InputControlType inputControlType in array)
				{
					if (inControlInputDevice.HasControl(inputControlType))
					{
						InputControl control = inControlInputDevice.GetControl(inputControlType);
						isDown = control.WasPressed;
						isHeld = control.IsPressed;
						break;
					}
				}
			}

		}


		public void LateLateUpdate()
		{
			isDown = false;
			isHeld = false;
		}
	}
}
