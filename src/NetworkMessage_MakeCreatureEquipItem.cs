/*
 * Makes a creature equip an item already in its inventory. Both NetIDs must resolve, and the
 * item's parent inventory must be the creature's own. The creature's network attack hold is then
 * cleared, the item is equipped without a HUD display, and a raised shield is lowered.
 */
using LiteNetLib;
using LiteNetLib.Utils;

using UnityEngine;

namespace Tallowmere2
{
	public class NetworkMessage_MakeCreatureEquipItem : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.MakeCreatureEquipItem;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer				recipient,
			NetPeer					sender,
			NetDataReader			reader,
			GameStruct				gameStruct
		) {
			NetworkStruct_NetID_NetID	readStruct		= new NetworkStruct_NetID_NetID(reader);
			NetID						creatureNetID	= readStruct.netIDA;
			NetIDDatabase				netIDDatabase	= gameStruct.netIDDatabase;
			CreatureStruct				creatureStruct	= netIDDatabase.GetCreatureStruct(creatureNetID);
			if (creatureStruct == null) { return; }

			NetID						itemNetID		= readStruct.netIDB;
			InventoryItemStruct			itemStruct		= netIDDatabase.GetInventoryItemStruct(itemNetID);
			if (itemStruct == null) {
				Debug.LogWarning("WARNING: NetworkMessage_MakeCreatureEquipItem >> no item found for " + itemNetID);
				return;
			}
			// Ownership check: an item that belongs to another inventory is refused with a warning
			// rather than moved to this creature.
			if (itemStruct.parentInventoryNetID != creatureNetID) {
				Debug.LogWarning("WARNING: NetworkMessage_MakeCreatureEquipItem >> can't equip item -- itemStruct.parentInventoryNetID of " + itemStruct.parentInventoryNetID + " != creatureNetID " + creatureNetID);
				return;
			}

			bool						equip			= true;
			bool						showOnHUD		= false;
			CreatureBody				body			= creatureStruct.Body;
			if (body) {
				// Cleared only when a body exists; the equip below runs either way.
				body.network_attackIsHeld = false;
			}
			creatureStruct.AcquireOrEquipInventoryItemStruct(itemStruct, equip, showOnHUD);
			Creature					creature		= creatureStruct.creature;
			if (creature) {
				// The shield is checked after equipping, so a raised shield ends up lowered once
				// the new item is in place.
				Shield shield							= creature.instantiatedShield;
				if (shield) {
					if (shield.IsRaised) {
						shield.Lower(out bool success);
					}
				}
			}
		}
	}
}
