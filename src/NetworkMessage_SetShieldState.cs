/*
 * Replays a received shield raise or lower on a creature's instantiated shield. Lookup runs
 * struct, then creature, then shield, and the handler ends quietly when any of them is missing.
 * Only Raised and Lowered act; any other ShieldState value does nothing.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
	public class NetworkMessage_SetShieldState : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.SetShieldState; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			NetworkShieldStateStruct networkStruct = new NetworkShieldStateStruct( reader );
			CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct( networkStruct.creatureNetID );
			if ( creatureStruct == null ) {	return; }
			
			ShieldState shieldState = networkStruct.shieldState;

			Creature creature = creatureStruct.creature;
			if ( creature ) {
				Shield shield = creature.instantiatedShield;
				if ( shield ) {
					if ( shieldState == ShieldState.Raised ) {
						// Raise and Lower report through an out parameter, which needs a local
						// variable even though nothing here reads it.
						bool raiseWasSuccessful;
						shield.Raise( out raiseWasSuccessful );
					} else if ( shieldState == ShieldState.Lowered ) {
						bool lowerWasSuccessful;
						shield.Lower( out lowerWasSuccessful );
					}
				}
			}
		}
	}
}
