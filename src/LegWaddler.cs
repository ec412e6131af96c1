/*
 * Drives a two-phase leg swing. A timer runs for `duration` seconds per phase, and on each call
 * its smoothed progress is handed to every Leg's OnUpdate. The state then flips between GoingToA
 * and GoingToB. OnUpdate is not a Unity message, so it advances only when called.
 * OnWaddlingStopped returns every leg to identity rotation.
 */
using UnityEngine;
namespace Tallowmere2
{
	public class LegWaddler : TallowBehaviour
	{
		public void OnUpdate()
		{
			switch (state)
			{
				case LegWaddlerState.Null:
					// Starting at 50% done makes the opening phase half as long; the recursive
					// call then applies the new state in this same frame.
					timer.SetDurationAndPercentageDone(duration, 0.5f);
					state = LegWaddlerState.GoingToA;
					OnUpdate();
					break;

				case LegWaddlerState.GoingToA:
					var percentage_a = timer.PercentageDoneSmoothStep;
					foreach (var leg in legs)
						leg.OnUpdate(percentage_a);
					if (timer.IsDone)
					{
						timer.SetNewDuration(duration);
						state = LegWaddlerState.GoingToB;
						OnUpdate();
					}
					break;

				case LegWaddlerState.GoingToB:
					var percentage_b = timer.PercentageDoneSmoothStep;
					foreach (var leg in legs)
						leg.OnUpdate(percentage_b);
					if (timer.IsDone)
					{
						timer.SetNewDuration(duration);
						state = LegWaddlerState.GoingToA;
						OnUpdate();
					}
					break;
			}
		}
		public void OnWaddlingStopped()
		{
			foreach (var leg in legs)
				leg.transform.localRotation = Quaternion.identity;
		}

		[Header("Leg Waddler")]
		public float duration;
		public float hipZA;
		public float hipZB;
		public Leg[] legs;

		[Header("Assigned @ Runtime")]
		public LegWaddlerState state;
		public Timer timer = new Timer();

		public Quaternion hipRotationA;
		public Quaternion hipRotationB;
		private void Awake()
		{
			hipRotationA = Quaternion.Euler(0f, 0f, hipZA);
			hipRotationB = Quaternion.Euler(0f, 0f, hipZB);
		}
	}
}
