/*
 * Maps a button ID to the InControl control types that the button's Update tries in order.
 */
using UnityEngine;
using InControl;

namespace Tallowmere2
{
	public class InputDeviceButtonProfile : MonoBehaviour
	{
		[Header("Input Device Button Profile")]
		public InputDeviceButtonID buttonID;
		public InputControlType[] inControlInputControlTypes = new InputControlType[0];
	}
}
