/*
 * Clears the parent button's flags in LateUpdate, so each frame's pressed state ends after Update.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class InputDeviceButton_LateLateUpdate : TallowBehaviour
	{
		[Header("InputDeviceButton_LateLateUpdate")]
		public InputDeviceButton parentButton;


		public void LateUpdate()
		{
			parentButton.LateLateUpdate();
		}
	}
}
