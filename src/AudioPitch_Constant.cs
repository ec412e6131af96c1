/*
 * Pitch provider that returns the inspector-set amount unchanged on every read.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class AudioPitch_Constant : AudioPitch {
		
		// ==== Settings ==== //
		
		public float amount;

		
		// ==== Properties ==== //
		
		public override float Pitch {
			get { return amount; }
		}
	}
}
