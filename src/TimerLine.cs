using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// A bar that shrinks along x from full width to nothing over the duration it is given, to show
	/// how long an overlay's effect lasts.
	/// </summary>
	public class TimerLine : TallowBehaviour
	{
		[Header("Assigned @ Runtime")]
		public Timer timer = new Timer();

		public void SetDuration(float duration)
		{
			timer.SetNewDuration(duration);
			SetScaleX(1f);
			enabled = true;
		}

		void Update()
		{
			SetScaleX(timer.PercentageRemaining);
			if (timer.IsDone)
			{
				enabled = false;
			}
		}

		void SetScaleX(float x)
		{
			Vector3 scale = transform.localScale;
			scale.x = x;
			transform.localScale = scale;
		}
	}
}
