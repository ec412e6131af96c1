/*
 * Fades text in through the canvas group's alpha, using the timer's smoothstep value, and slides
 * it up from 50 units below its initial position, using the linear value. For example, at half
 * done it sits 25 units low. The caller must call UpdateAppearance each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class FadableText : TallowBehaviour
	{
		public Text textComponent;
		public CanvasGroup canvasGroup;
		public Vector3 initialLocalPosition;
		public Timer timer										= new Timer();

		public void UpdateAppearance()
		{
			canvasGroup.alpha									= timer.PercentageDoneSmoothStep;
			float percentage									= timer.PercentageDone;

			transform.localPosition								= Vector3.LerpUnclamped(initialLocalPosition + new Vector3(0f, -50f, 0f), initialLocalPosition, percentage);
		}
	}
}
