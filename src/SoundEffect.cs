/*
 * Holds an AudioSource reference, a one-off flag and pitch bounds that both default to 1.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class SoundEffect : MonoBehaviour {
		[Header("Sound Effect")]
		public AudioSource thisAudioSource;
		public bool playAsOneOff;
		public float minPitch = 1f;
		public float maxPitch = 1f;
	}
}
