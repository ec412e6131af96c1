/*
 * Replays a creature throwing its held temporary item as a physical gib. The packet gives the
 * thrower's NetID, a throw-event byte and a GibStruct. ThrowTemporaryItem inserts the gib record
 * and makes the thrower hop. It then creates the gib at the held item's position with a velocity
 * based on the throw event and facing, and finally unassigns the held item.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
	public class NetworkMessage_ThrowTemporaryItem : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.ThrowTemporaryItem; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			ThrowTemporaryItem( new NetworkStruct_NetID_Byte_GibStruct( reader ), gameStruct );
		}

		// The thrower's own game calls this too: the throw is sent to the others only.
		public void ThrowTemporaryItem( NetworkStruct_NetID_Byte_GibStruct networkStruct, GameStruct gameStruct ) {
			NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;

			NetID creatureNetID = networkStruct.netID;
			CreatureStruct equipperStruct = netIDDatabase.GetCreatureStruct( creatureNetID );
			if ( equipperStruct == null ) { return; }
			
			GibStruct gibStructForTempItem = networkStruct.gibStruct;
			gibStructForTempItem.parentNetIDDatabase = netIDDatabase;
			// The gib record is inserted before the creature, body and item checks, so it stays in
			// the database even when one of those checks returns early.
			netIDDatabase.InsertGibStruct( gibStructForTempItem );

			Creature equipper = equipperStruct.creature;
			if ( !equipper ) {
				Debug.LogWarning( "WARNING: NetworkMessage_ThrowTemporaryItem >> creature is null" );
				return;
			} 
				
			CreatureBody body = equipper.body;
			if ( !body ) {
				Debug.LogWarning( "WARNING: NetworkMessage_ThrowTemporaryItem >> body is null" );
				return;
			} 

			// The hop happens before the item check, so it still plays when no instantiated
			// temporary item is found.
			body.hopper.Hop();
				
			TemporaryItem tempItem = equipper.instantiatedTemporaryItem;
			if ( !tempItem ) {
				Debug.LogWarning( "WARNING: NetworkMessage_ThrowTemporaryItem >> instantiatedTempItem is null" );
				return;
			}

			// The gib starts where the held item currently is on this machine, not at a position
			// sent in the packet.
			Vector2 newPosition = tempItem.transform.position;
			gibStructForTempItem.position = newPosition;
			TemporaryItemThrowEvent throwEvent = ( TemporaryItemThrowEvent ) networkStruct.Byte;
			// GetVelocityForThrow receives the throw event and whether the body faces west, so the
			// same event can yield different velocities for the two facings.
			gibStructForTempItem.velocity = TemporaryItem.GetVelocityForThrow( throwEvent, body.IsFacingWest );
			
			Gib gibPrefab = db.GetGibPrefabByID( gibStructForTempItem.id );
			// The prefab's own transform is moved to the throw point before CreateGibFromPrefab
			// builds the gib from it.
			gibPrefab.transform.position = newPosition;
			Gib gib = gibPrefab.container.CreateGibFromPrefab( gibPrefab );
			// The struct's values go onto the new gib before OnGibStart, and its rigidbody values
			// are applied only after it.
			gibStructForTempItem.ApplyValuesToGib( gib );
			gib.OnGibStart();
			gibStructForTempItem.ApplyRigidbodyValuesToGib();
			
			// True asks UnassignTemporaryItem to destroy the temporary item's gibs while clearing
			// the held item.
			bool destroyTempItemGibs = true;
			equipperStruct.UnassignTemporaryItem( destroyTempItemGibs );
		}
	}
}
