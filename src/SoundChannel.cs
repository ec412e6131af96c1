/*
 * An empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Tallowmere2 {
	public class SoundChannel : MonoBehaviour {
	}
}
