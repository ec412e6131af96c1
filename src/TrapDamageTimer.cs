/*
 * Pairs a trap ID with a countdown: 0.65 seconds after a trap hit, or a given grace period such as
 * the 1.5 seconds of RevivalGracePeriod.
 */
using System;

namespace Tallowmere2
{
	[Serializable]
	public struct TrapDamageTimer
	{
		public const float RevivalGracePeriod = 1.5f;

		public DungeonRoomObjectID roomObjectID;
		
		public Timer timer;

		public TrapDamageTimer( Trap trap )
		{
			roomObjectID = trap.id;

			timer = new Timer();
			
			timer.SetNewDuration( 0.65f );
		}

		public TrapDamageTimer( DungeonRoomObjectID newRoomObjectID, float gracePeriod )
		{
			roomObjectID = newRoomObjectID;

			timer = new Timer();
			
			timer.SetNewDuration( gracePeriod );
		}
	}
}
