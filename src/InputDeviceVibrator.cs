using System.Collections.Generic;
using UnityEngine;
using InControl;

namespace Tallowmere2
{
	/// <summary>
	/// Sums active rumble entries and sends the total to the device each frame. x holds intensity
	/// and y holds the unscaled end time.
	/// </summary>
	public class InputDeviceVibrator : TallowBehaviour
	{
		[Header("Vibrator")]
		public InputDevice inputDevice;
		[Header("Assigned @ Runtime")]
		[SerializeField]
		private List<Vector2> vibrations = new List<Vector2>();
		const float MinIntensity = 0.15f;// dumb fix for when controller uses digital triggers (like Xbox One), but no haptics -- just going to add a minimum vibration intensity so that XB1 controller triggers will still have a stronger haptic feedback than no vibration at all when using a controller without haptics
										 // this will be the minimum intensity for ALL vibration motors produced by a particular classification of device, though; so if one arrow is shot, all triggers will vibrate, not just the one the arrow hit

		public void AddVibration(float intensity, float duration)
		{
			// The intensity is clamped up to at least 0.15, e.g. 0.05 becomes 0.15.
			vibrations.Add(new Vector2(Mathf.Max(MinIntensity, intensity), time.unscaledTime + duration));
		}


		void Update()
		{
			float totalVibration = 0f;
			// Only the last expired entry is removed each frame. Others wait for later frames, but
			// they no longer add to the total.
			int indexToRemove = -10;

			int index = 0;
			foreach (Vector2 vec in vibrations)
			{
				// vibration
				if (vec.y <= time.unscaledTime)
				{
					indexToRemove = index;
				}
				else				
					totalVibration += vec.x;

				index++;
			}


			if (indexToRemove >= 0)
			{
				vibrations.RemoveAt(indexToRemove);
			}


			inputDevice.inControlInputDevice.Vibrate(totalVibration);
		}


		public void OnApplicationQuit()
		{
			if (inputDevice.inControlInputDevice != null)// was not connected
			{
				inputDevice.inControlInputDevice.Vibrate(0f);
			}
		}
	}
}
