/*
 * Pitch provider that draws a new random value between minPitch and maxPitch each time Pitch is
 * read.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class AudioPitch_RandomRange : AudioPitch {

		[Header("AudioPitch_Range")]
		public float minPitch;
		public float maxPitch;
		
		public override float Pitch {
			get {
				return game.seedFactory_generic.GetRandomFloat(minPitch, maxPitch);
			}
		}
	}
}
