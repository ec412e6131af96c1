/*
 * Fades in a touch area's canvas group. FadeIn starts only from Hidden, can wait first, then
 * raises alpha along a smooth-step curve until Visible, and the behaviour then disables itself.
 * HideImmediately resets the state to Hidden and deactivates the object, so a later FadeIn can run
 * again.
 */
using UnityEngine;

namespace Tallowmere2 {

	public class CreatureTouchArea : TallowBehaviour {

		//= classes ===================================================================================

		public Timer timer = new Timer ();

		[Header("Creature Touch Area")]

		public CanvasGroup canvasGroup;
		
		//= hides additive ============================================================================

		private enum Visibility : byte {
			Hidden = 0,
			Waiting,
			BecomingVisible,
			Visible
		}
		private Visibility visibility;
		
		[Header("Assigned @ Runtime")]

		private float becomingVisibleDuration;

		//= methods ===================================================================================

		public void HideImmediately () {
			visibility = Visibility.Hidden;
			{
				gameObject.SetInactiveIfNeeded ();
			}
		}

		public void FadeIn (float waitingDuration, float newBecomingVisibleDuration) {
			// Calls made while waiting, fading or already visible are ignored.
			if (visibility == Visibility.Hidden) {
				if (waitingDuration > 0f) {
					timer.SetNewDuration (waitingDuration);
					canvasGroup.alpha = 0f;
					visibility = Visibility.Waiting;
					becomingVisibleDuration = newBecomingVisibleDuration;
				} else {
					visibility = Visibility.BecomingVisible;
					timer.SetNewDuration (newBecomingVisibleDuration);
				}
				// Runs one step right away so alpha is correct this frame. With no wait, alpha
				// starts at the timer's smooth-step value instead of whatever it held before.
				Update ();
				this.EnableBehaviourIfNeeded ();
				gameObject.SetActiveIfNeeded ();
			}
		}

		private void Update () {
			switch (visibility) {
				case Visibility.Waiting:
					if (timer.IsDone) {
						visibility = Visibility.BecomingVisible;
						timer.SetNewDuration (becomingVisibleDuration);
						// This recursive call applies the first fade frame immediately. It cannot
						// loop, because the state is now BecomingVisible.
						Update ();
					}
				break;

				case Visibility.BecomingVisible:
					this.canvasGroup.alpha = timer.PercentageDoneSmoothStep;
					if (timer.IsDone) {
						visibility = Visibility.Visible;
						enabled = false;
					}
				break;
			}
		}
	}
}
