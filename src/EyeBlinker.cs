/*
 * Blinks an eye by squashing its Y scale, using a state machine with one Timer: Open, then
 * Closing, then Opening, then Open again. Open waits a random 1.35 to 3.6 seconds, and Closing and
 * Opening each take 0.0825 seconds. An incapacitated creature's eye stays open and its wait
 * restarts. Update does nothing while the time scale is zero or below.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Tallowmere2
{
	public class EyeBlinker : TallowBehaviour
	{
		[Header("Eye Blinker")]
		public CreatureBody parentBody;
		public Timer timer										= new Timer();
		public EyeBlinkMode mode;

		private const float blinkDuration						= 0.0825f;

		private void Start()
		{
			timer.SetNewDuration(RandomWaitDuration);
		}

		private void Update()
		{
			if(Time.timeScale <= 0f) // stop if paused
				return;

			switch(mode)
			{
				case EyeBlinkMode.Open:
				// -------------------------
					if(timer.IsDone)
					{
						// don't blink if dead - just reset the timer
						if(parentBody.creature.IsIncapacitated)
						{
							// Breaking here keeps the mode at Open, so the eye keeps waiting until
							// the creature can blink again.
							timer.SetNewDuration(RandomWaitDuration);
							break;
						}

						mode							= EyeBlinkMode.Closing;
						timer.SetNewDuration(blinkDuration);
					}

					break;

				case EyeBlinkMode.Closing:
				// -------------------------
					float closeScale					= Mathf.Lerp(1f, 0f, timer.PercentageDone);
					transform.localScale				= new Vector3(1f, closeScale, 1f);

					if(timer.IsDone)
					{
						mode							= EyeBlinkMode.Opening;
						timer.SetNewDuration(blinkDuration);
					}

					break;

				case EyeBlinkMode.Opening:
				// -------------------------
					float openScale						= Mathf.Lerp(0f, 1f, timer.PercentageDone);
					transform.localScale				= new Vector3(1f, openScale, 1f);

					if(timer.IsDone)
					{
						mode							= EyeBlinkMode.Open;
						timer.SetNewDuration(RandomWaitDuration);
					}

					break;
			}
		}

		/// <summary>
		/// Each read draws a fresh value from the game's seeded generator, which also advances that
		/// generator.
		/// </summary>
		private float RandomWaitDuration												{ get { return game.seedFactory_generic.GetRandomFloat(1.35f, 3.6f); } }
	}
}
