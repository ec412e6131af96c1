/*
 * Starts or cancels a revival between two creatures. The packet holds the reviver's NetID, the
 * revived creature's NetID and an action byte. Both structs, both live creatures and the revived
 * creature's body must exist, or the handler returns without change. Starting hands the reviver to
 * the body's revive trigger, StoppingPrematurely calls the trigger's network-side stop, and any
 * other value only logs a warning.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
	public class NetworkMessage_StartRevivingCreature : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.StartRevivingCreature; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;

			// ============================ Side A ============================
			NetworkStruct_NetID_NetID_Byte networkStruct = new NetworkStruct_NetID_NetID_Byte( reader );
			
			NetID reviverNetID = networkStruct.netIDA;
			CreatureStruct reviverStruct = netIDDatabase.GetCreatureStruct( reviverNetID );
			// The reviver is checked before the revived creature, so a missing reviver ends the
			// handler without looking the second NetID up.
			if ( reviverStruct == null ) { return; }

			// ============================ Side B ============================
			NetID creatureNetID = networkStruct.netIDB;
			CreatureStruct creatureStruct = netIDDatabase.GetCreatureStruct( creatureNetID );
			if ( creatureStruct == null ) {	return; }

			// ============================ Reviver ============================
			Creature reviverCreature = reviverStruct.creature;
			if ( !reviverCreature ) { return; }

			// ============================ Rev-ee ============================
			Creature creature = creatureStruct.creature;
			if ( !creature ) {
				return;
			}

			CreatureBody body = creature.body;
			if ( !body ) { return; }

			// The action byte is cast straight to the enum, so an unknown value falls through to
			// the default branch.
			CreatureReviveAction reviveAction = ( CreatureReviveAction ) networkStruct.Byte;
			switch ( reviveAction ) {
				case CreatureReviveAction.Starting:
					// Passed as false under the name triggerRevivalNow, so StartReceivingRevival
					// is not asked to trigger the revival at this point.
					bool triggerRevivalNow = false;
					body.reviveTrigger.StartReceivingRevival( reviverCreature, triggerRevivalNow );
					break;
				case CreatureReviveAction.StoppingPrematurely:
					// The stop variant meant for network messages is used, since this cancel
					// arrived from another machine.
					body.reviveTrigger.StopPrematurelyFromNetworkMessage();
					break;
				default:
					Debug.LogWarning( "WARNING: NetworkMessage_StartRevivingCreature >> No case for reviveAction " + reviveAction );
					break;
			}
		}
	}
}
