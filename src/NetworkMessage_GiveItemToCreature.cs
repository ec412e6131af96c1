/*
 * Gives a received inventory item to a creature and equips it at once without showing it on the
 * HUD. Messages for unknown creatures are dropped before the item is registered.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public class NetworkMessage_GiveItemToCreature : NetworkMessage {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.GiveItemToCreature;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer		recipient,
			NetPeer			sender,
			NetDataReader	reader,
			GameStruct		gameStruct
		) {
			NetworkStruct_NetID_InventoryItemStruct	readStruct		= new NetworkStruct_NetID_InventoryItemStruct(reader);
			NetID									netID			= readStruct.netID;
			NetIDDatabase							netIDDatabase	= gameStruct.netIDDatabase;
			CreatureStruct							creatureStruct	= netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) { return; }

			InventoryItemStruct						itemStruct		= readStruct.itemStruct;
			// The item is linked to this game's database and inserted before acquisition, so later
			// lookups by its NetID, such as an equip message, find it.
			itemStruct.parentNetIDDatabase							= netIDDatabase;
			netIDDatabase.InsertInventoryItemStruct(itemStruct);
			
			bool									shouldEquipItem	= true;
			bool									showOnHUD		= false;
			creatureStruct.AcquireOrEquipInventoryItemStruct(itemStruct, shouldEquipItem, showOnHUD);
		}
	}
}
