/*
 * Describes one playable sound: its clip, pitch source, volume, optional mixer group and a minimum
 * gap between plays. The gap timer uses unscaled time, so time-scale changes do not affect it. A
 * gap of zero or less, like the default -1, means no limit.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class SoundEffectProfile : MonoBehaviour {
		[Header("Sound Effect Profile")]
		public AudioClip clip;
		
		[Header("Pitch")]
		public AudioPitch audioPitch;
		public float volume = 1f;
		
		[Header("Interval")]
		public float intervalBetweenSounds = -1f;
		public Timer intervalTimer = new Timer();
		
		[Header("Mixer (Optional)")]
		public UnityEngine.Audio.AudioMixerGroup mixer;
		
		void Awake() {
			intervalTimer.useUnscaledTime = true;
		}
		
		public SoundEffectInstance PlaySoundEffect() {
			return SoundEffectPlayer.PlaySoundEffect(this, false, 0f);
		}
		
		public SoundEffectInstance PlaySoundEffect(float pitch_forceValue) {
			return SoundEffectPlayer.PlaySoundEffect(this, true, pitch_forceValue);
		}
	}
}
