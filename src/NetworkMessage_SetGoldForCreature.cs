/*
 * Applies a received gold amount to a creature by passing the unsigned value to the creature
 * struct's IncreaseGold. An unknown NetID logs a warning and changes nothing.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
	public class NetworkMessage_SetGoldForCreature : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.SetGoldForCreature; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			NetworkStruct_NetID_UInt networkStruct = new NetworkStruct_NetID_UInt( reader );
			NetID creatureNetID = networkStruct.netID;
			CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct( creatureNetID );
			if ( creatureStruct == null ) {
				Debug.LogWarning( "WARNING: No creatureStruct found with netID " + creatureNetID );
				return;
			}
			
			// The amount goes through IncreaseGold and is not assigned here.
			creatureStruct.IncreaseGold( networkStruct.UInt );
		}
	}
}
