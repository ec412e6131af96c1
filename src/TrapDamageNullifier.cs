/*
 * Gives temporary immunity from trap damage, keyed by trap ID. NullifyTrapDamage and the
 * post-revival routine add a timed entry plus its ID to two parallel lists and enable the
 * component. DamageIsAllowedFromTrap refuses damage while the ID is listed. Update collects
 * finished timers, removes each one's ID and entry, and disables the component once no timers
 * remain.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Tallowmere2
{
	public class TrapDamageNullifier : TallowBehaviour
	{
		[Header( "Trap Damage Nullifier" )]
		
		[SerializeField]
		private List<TrapDamageTimer> trapDamageTimers = new List<TrapDamageTimer>();
		
		[SerializeField]
		private List<DungeonRoomObjectID> dungeonRoomObjectIDs = new List<DungeonRoomObjectID>();

		[SerializeField]
		private List<TrapDamageTimer> damageTimersToRemove = new List<TrapDamageTimer>();


		public bool DamageIsAllowedFromTrap( Trap trap )
		{
			// Immunity is per ID, so every trap with that ID is covered. Duplicate IDs are
			// allowed, and each expiring entry removes one copy, so the ID stays blocked until its
			// last timer ends.
			bool damageIsAllowed = !( dungeonRoomObjectIDs.Contains( trap.id ) );

			return damageIsAllowed;
		}

		public void NullifyTrapDamage( Trap trap )
		{
			trapDamageTimers.Add( new TrapDamageTimer( trap ) );

			dungeonRoomObjectIDs.Add( trap.id );

			this.EnableBehaviourIfNeeded();
		}

		public void NullifyAllTrapDamageForPostRevival()
		{
			// After revival, each of these seven trap types is blocked for the 1.5 second grace
			// period.
			NullifyTrapDamageForPostRevival( DungeonRoomObjectID.Trap_Spikes );
			NullifyTrapDamageForPostRevival( DungeonRoomObjectID.Trap_FireTrap );
			NullifyTrapDamageForPostRevival( DungeonRoomObjectID.Trap_LightningTrap );
			NullifyTrapDamageForPostRevival( DungeonRoomObjectID.Trap_Pinwheel );
			NullifyTrapDamageForPostRevival( DungeonRoomObjectID.Trap_ElementalSpinner_Fire );
			NullifyTrapDamageForPostRevival( DungeonRoomObjectID.Trap_ElementalSpinner_Arcane );
			NullifyTrapDamageForPostRevival( DungeonRoomObjectID.Trap_ElementalSpinner_Poison );
				
			this.EnableBehaviourIfNeeded();
		}

		void NullifyTrapDamageForPostRevival( DungeonRoomObjectID trapObjectID )
		{
			trapDamageTimers.Add( new TrapDamageTimer( trapObjectID, TrapDamageTimer.RevivalGracePeriod ) );
			
			dungeonRoomObjectIDs.Add( trapObjectID );
		}

		private void Update()
		{
			foreach ( TrapDamageTimer trapDamageTimer in trapDamageTimers )
			{
				if ( trapDamageTimer.timer.IsDone )
				{
					damageTimersToRemove.Add( trapDamageTimer );
				}
			}

			// Removal happens after the scan, because removing from trapDamageTimers inside its
			// foreach would break the enumeration.
			while ( damageTimersToRemove.Count > 0 )
			{
				int index = damageTimersToRemove.Count - 1;

				TrapDamageTimer trapDamageTimer = damageTimersToRemove[index];

				dungeonRoomObjectIDs.Remove( trapDamageTimer.roomObjectID );

				trapDamageTimers.Remove( trapDamageTimer );

				damageTimersToRemove.RemoveAt( index );
			}

			if ( trapDamageTimers.Count == 0 )
			{
				// Disabling stops Update until an EnableBehaviourIfNeeded call turns it back on.
				enabled = false;
			}
		}

	}
}
