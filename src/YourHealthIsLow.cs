using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// The single-player "your health is low" warning. It shrinks in from a larger scale, then
	/// waits on screen until StopShowing is called.
	/// </summary>
	public class YourHealthIsLow : TallowBehaviour
	{
		[Header("Your Health Is Low")]
		public Shaker shaker;
		public Transform scaledContainer;
		public Vector3 startScale = new Vector3(2f, 2f, 1f);
		public float shrinkDuration = 0.25f;

		[Header("Assigned @ Runtime")]
		public YourHealthIsLowState state;
		public Timer timer = new Timer();

		public bool IsVisible
		{
			get { return state != YourHealthIsLowState.Null; }
		}

		/// <summary>
		/// Starts the warning unless it is already showing.
		/// </summary>
		public void ShowIfNeeded()
		{
			if (IsVisible)
			{
				return;
			}

			state = YourHealthIsLowState.Shrinking;
			timer.SetNewDuration(shrinkDuration);
			scaledContainer.localScale = startScale;
			SetActiveIfNeeded();
			enabled = true;
		}

		public void StopShowing()
		{
			state = YourHealthIsLowState.Null;
			enabled = false;
			SetInactiveIfNeeded();
		}

		void Update()
		{
			if (state == YourHealthIsLowState.Shrinking)
			{
				scaledContainer.localScale = Vector3.Lerp(startScale, Vector3.one, timer.PercentageDoneSmoothStep);
				if (timer.IsDone)
				{
					scaledContainer.localScale = Vector3.one;
					state = YourHealthIsLowState.Waiting;
					enabled = false;
				}
			}
		}
	}
}
