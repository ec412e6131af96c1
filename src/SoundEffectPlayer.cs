using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Tallowmere2 {
	public class SoundEffectPlayer : TallowBehaviour {
		
		[Header("Sound Effect Player")]
		public List<SoundEffectInstance> currentSoundEffectInstances = new List<SoundEffectInstance>();
		public List<SoundEffectInstance> availableSoundEffectInstances = new List<SoundEffectInstance>();
		
		
		/// <summary>
		/// Returns null when the profile's interval has not passed yet. A zero or negative interval
		/// turns throttling off.
		/// </summary>
		public static SoundEffectInstance PlaySoundEffect(SoundEffectProfile profile, bool pitch_override, float pitch_forceValue) {
			// Interval
			bool usingInterval = profile.intervalBetweenSounds > 0f;
			if (usingInterval && !profile.intervalTimer.IsDone) {
				return null;
			}
			
			var soundEffectPlayer = Game.Global.soundEffectPlayer;
			
			// Instantiate or get from pool..
			SoundEffectInstance instance;
			var availableSoundEffectInstances = soundEffectPlayer.availableSoundEffectInstances;
			int availableCount = availableSoundEffectInstances.Count;
			if (availableCount > 0) {

				// Taking from the end of the list avoids shifting the other elements.
				int lastIndex = availableCount - 1;
				instance = availableSoundEffectInstances[lastIndex];
				availableSoundEffectInstances.RemoveAt(lastIndex);

				instance.SetActiveIfNeeded();
			}
			else {
				instance = Instantiate(Database.Global.soundEffectInstancePrefab, soundEffectPlayer.transform);
			}
			
			// Import profile
			instance.profile = profile;
			var instanceAS = instance.audioSource;
			instanceAS.ImportSoundEffectProfile(profile, pitch_override, pitch_forceValue);

			// Play
			instanceAS.Play();
			
			// Track the instance (so it can be returned to pool, fast-forwarded to an end point, etc.)
			soundEffectPlayer.currentSoundEffectInstances.Add(instance);
			
			// Reset interval stuff
			if (usingInterval) {
				// The interval restarts only when a sound actually plays.
				profile.intervalTimer.SetNewDuration(profile.intervalBetweenSounds);
			}

			return instance;
		}
		
		public void ReturnInstanceToPool(SoundEffectInstance instance) {
			// Remove the instance from the list of active and add to the pool
			currentSoundEffectInstances.Remove(instance);
			// Returning the same instance twice would put it in the pool twice and share it
			// between two sounds, so each instance must be returned only once.
			availableSoundEffectInstances.Add(instance);
			
			// Unparent
			var iT = instance.transform;
			// Sounds can be attached to other objects while playing. Moving them back under the
			// player keeps them alive if the old parent is destroyed.
			if (iT.parent != transform) {
				iT.parent = transform;
			}
			
			// Stop playback
			var audioSource = instance.audioSource;
			if (audioSource.isPlaying) {
				audioSource.Stop();
			}
			
			// Disable object
			instance.gameObject.SetActive(false);
		}
	}
}
