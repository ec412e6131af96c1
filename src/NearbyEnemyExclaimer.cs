using UnityEngine;

namespace Tallowmere2
{
	public class NearbyEnemyExclaimer : TallowBehaviour
	{
		[Header("Nearby Enemy Exclaimer")]
		public Creature parentCreature;
		public Timer timer = new Timer();


		public Timer cooldownTimer = new Timer();


		/// <summary>
		/// Enabled state doubles as the queued flag, and the cooldown blocks queueing, so each
		/// creature schedules at most one check per half-second delay.
		/// </summary>
		public void QueueExclaimCheck()
		{
			if (enabled) { return; } // already queued!
			if (!cooldownTimer.IsDone) { return; } // newly hit enemies don't call their nearby friends just yet.

			timer.SetNewDuration(0.5f);
			enabled = true;
		}


		private void Update()
		{
			if (Time.timeScale <= 0) { return; } // don't tick during exclaims
			if (!game.dungeonRoomTransitioner.EnemiesCanMove) { return; } // don't tick when in doors

			// Once the delay ends the AI gets one forced update, then the component disables
			// itself until queued again.
			if (timer.IsDone)
			{
				if (parentCreature) { parentCreature.ai.OnUpdate(true); }
				enabled = false;
			}
		}
	}
}
