/*
 * Makes a creature drink a potion from its inventory. The item is found by item id, and
 * non-potions are ignored. The vessel's effect is applied with its intensity and mystery mixture
 * seed. Then the creature enters the drinking state using that item's potion prefab for the
 * state's fixed duration. Missing creatures, bodies or items end handling early.
 */
using LiteNetLib;
using LiteNetLib.Utils;

using UnityEngine;

namespace Tallowmere2
{
	public class NetworkMessage_MakeCreatureDrinkPotion : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.MakeCreatureDrinkPotion;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer				recipient,
			NetPeer					sender,
			NetDataReader			reader,
			GameStruct				gameStruct
		) {
			NetworkStruct_NetID_UShort readStruct		= new NetworkStruct_NetID_UShort(reader);
			NetID						netID			= readStruct._netID;
			NetIDDatabase				netIDDatabase	= gameStruct.netIDDatabase;
			CreatureStruct				creatureStruct	= netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) { return; }

			Creature					creature		= creatureStruct.creature;
			if (!creature) { return; }

			InventoryItemID				itemID			= (InventoryItemID)readStruct._ushort;
			// The lookup uses the item type id, not a NetID, so the creature's inventory entry for
			// that type is the one consumed.
			SimpleItemStruct			simpleItemStruct	= creatureStruct.inventoryStruct.GetSimpleItemStructWithItemID(itemID, netIDDatabase);
			if (simpleItemStruct == null) { return; }

			bool						isPotion		= simpleItemStruct.IsPotion;
			if (!isPotion) { return; }

			VesselStruct				vesselStruct	= simpleItemStruct.vesselStruct;
			VesselExtension				vesselExtension	= vesselStruct.VesselExtension;
			// The effect is applied before the prefab check, so an item without a prefab still
			// takes effect but does not play the drinking state.
			if (vesselExtension != null) {
				vesselExtension.OnConsumedByCreatureStruct(creatureStruct, vesselStruct.intensity, vesselStruct.mysteryMixtureSeedInt);
			}

			PotionObject				potionObjectPrefab	= simpleItemStruct.InventoryItemProfile.potionObjectPrefab;
			if (potionObjectPrefab == null) {
				Debug.LogWarning("WARNING: " + GetType().Name + " >> itemProfile for " + itemID + " has no potionObjectPrefab");
				return;
			}
			CreatureState_DrinkingPotion	creatureState	= db.creatureState_drinkingPotion;
			// The drinking state is a shared instance from db, so the prefab is set right before
			// AffectCreature for this potion and stays set afterwards.
			creatureState.potionObjectPrefab				= potionObjectPrefab;
			CreatureState.AffectCreature(creatureState, creature, CreatureState_DrinkingPotion.Duration);
		}
	}
}
