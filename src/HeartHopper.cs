/*
 * Adds db.heartHopperStrength to a Rigidbody2D's upward velocity each time a timer of
 * db.heartHopperDuration runs out. The timer restarts on enable and after each kick.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class HeartHopper : TallowBehaviour {

		[Header("Heart Hopper")]
		public Rigidbody2D thisRigidbody;
		public Timer timer = new Timer();
		
		void OnEnable() {
			ResetTimer();
		}

		void Update() {
			if (timer.IsDone) {
				var vel = thisRigidbody.velocity;
				vel.y += db.heartHopperStrength;
				thisRigidbody.velocity = vel;
				
				ResetTimer();
			}
		}
		
		private void ResetTimer() {
			timer.SetNewDuration(db.heartHopperDuration);
		}
	}
}
