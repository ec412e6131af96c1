/*
 * Kills the creature once the state's timer is done. When online, it first sends the server a
 * deal-damage message with the creature's net ID, a max-value hitbox and the body position.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CreatureState_DeathCountdown : CreatureState
	{
		void Update()
		{
			if( timer.IsDone )
			{
				if( device.IsOnline )
				{
					uint hitbox = uint.MaxValue;
					Vector2 attackerPos = creature.body.transform.position;
					NetworkStruct_NetID_UInt_Float_Vector2 netStruct = new NetworkStruct_NetID_UInt_Float_Vector2(creature.creatureStruct.netID, hitbox, attackerPos.x, attackerPos);
					network.message_dealDamageToCreature.SendToServer(netStruct);
				}

				creature.Slay( creature.body.centerPoint.position, false );
			}
		}
	}
}
