/*
 * Base pitch provider that returns a fixed 1; subclasses override Pitch.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class AudioPitch : TallowBehaviour {
		public virtual float Pitch {
			get { return 1f; }
		}
	}
}
