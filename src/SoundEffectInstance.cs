/*
 * Pooled playback object. Each frame it checks its AudioSource and returns itself to the sound
 * effect player's pool once playback has stopped.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class SoundEffectInstance : TallowBehaviour {

		
		
		[Header("Sound Effect Instance")]
		public SoundEffectProfile profile;
		public AudioSource audioSource;
		
		void Update () {
			if (!audioSource.isPlaying) {
				ReturnToPool();
			}
		}

		public void StopPlaying() {
			audioSource.Stop();
		}

		public void ReturnToPool() {
			game.soundEffectPlayer.ReturnInstanceToPool(this);
		}

		public void StopAndReturnToPool() {
			ReturnToPool();
		}
	}
}
