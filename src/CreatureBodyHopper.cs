/*
 * Raises the object to local height 0.1 (the HopDuration value) for 0.1 seconds, then Update drops
 * it back to the local origin and disables the component.
 */
using UnityEngine;


namespace Tallowmere2
{
	public class CreatureBodyHopper : MonoBehaviour {
		public const float HopDuration = 0.1f;
		[Header("Creature Body Hopper")]
		public Timer timer = new Timer();

		public void Hop() {
			transform.localPosition = new Vector3(0f, HopDuration, 0f);
			timer.SetNewDuration(HopDuration);
			enabled = true;
			Update();
		}

		void Update() {
			if (timer.IsDone) {
				transform.localPosition = Vector3.zero;
				enabled = false;
			}
		}
	}
}
