/*
 * Fades an AudioSource's volume to zero or back up along a smoothed timer, enabling itself while
 * fading and disabling itself when the timer is done. FadeOut stores the current volume as
 * origVolume, and FadeIn rises to that same stored value, so a fade-in depends on an earlier
 * FadeOut having set it.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class AudioSourceFader : TallowBehaviour {
		
		// ==== Nested classes ==== //
		
		enum Mode : byte {
			FadingOut,
			FadingIn,
		}
		
		
		// ==== Constants ==== //
		
		public const float AudioSourceFaderDuration = 2f;
		
		
		// ==== References for fading ==== //
		
		[Header("AudioSource Fader")]
		public AudioSource audioSource;
		
		
		// ==== Assigned @ Runtime ==== //
		
		[Header("Assigned @ Runtime")]
		Mode mode;
		float origVolume;
		
		
		// ==== Timer ==== //
		
		Timer timer = new Timer();


		public void FadeOut(float duration) {
			origVolume = audioSource.volume;
			mode = Mode.FadingOut;
			timer.SetNewDuration(duration);
			
			this.EnableBehaviourIfNeeded();
			Update();
		}

		public void FadeIn(float duration) {
			mode = Mode.FadingIn;
			timer.SetNewDuration(duration);

			this.EnableBehaviourIfNeeded();
			Update();
		}

		void Update() {
			switch (mode) {
				case Mode.FadingOut:
					// With origVolume 0.8 and smoothed progress 0.5 the volume is 0.4, and it
					// reaches 0 at progress 1.
					audioSource.volume = Mathf.Lerp(origVolume, 0f, timer.PercentageDoneSmoothStep);
					break;
				case Mode.FadingIn:
					audioSource.volume = Mathf.Lerp(0f, origVolume, timer.PercentageDoneSmoothStep);
					break;
			}
			
			if (timer.IsDone) {
				enabled = false;
			}
		}
	}
}
