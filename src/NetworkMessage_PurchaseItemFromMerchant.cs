/*
 * Carries out a merchant purchase. The buyer creature and the item are looked up by NetID, and any
 * pending online purchase state for this item is cleared. On success the buyback-aware gold price
 * is computed and the purchase attempted. Merchant categories are then marked dirty, and if the
 * buy menu is open it is told about the purchase.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using InControl;
using LiteNetLib.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tallowmere2;

public class NetworkMessage_PurchaseItemFromMerchant : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.PurchaseItemFromMerchant;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_NetID_NetID readStruct = new NetworkStruct_NetID_NetID(reader);
		NetID buyerNetID = readStruct.netIDA;
		NetID itemNetID = readStruct.netIDB;
		NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
		bool hasError = false;
		CreatureStruct creatureStruct = netIDDatabase.GetCreatureStruct(buyerNetID);
		// Both lookups run before returning, so each missing part is reported through
		// HandleMerchantError, passing the sender.
		if (creatureStruct == null)
		{
			HandleMerchantError(this, MerchantTransactionError.PlayerCreatureNotFound, buyerNetID, sender);
			hasError = true;
		}
		InventoryItemStruct inventoryItemStruct = netIDDatabase.GetInventoryItemStruct(itemNetID);
		if (inventoryItemStruct == null)
		{
			HandleMerchantError(this, MerchantTransactionError.ItemNotFound, itemNetID, sender);
			hasError = true;
		}
		GameState_PurchasingItemFromMerchantOnline gameState_PurchasingItemFromMerchantOnline = db2!.gameState_purchasingItemFromMerchantOnline;
		// The waiting state is cleared even on error, but only when it is on the stack and waiting
		// for this same item.
		if (gameState_PurchasingItemFromMerchantOnline!.IsOnStack && gameState_PurchasingItemFromMerchantOnline!.itemNetID == itemNetID)
		{
			gameState_PurchasingItemFromMerchantOnline!.RemoveFromStack();
		}
		if (hasError)
		{
			Debug.LogWarning("NetworkMessage_PurchaseItemFromMerchant: Cancelling transaction due to error");
			return;
		}
		bool updatePlayerData = true;
		// A non-zero previous-owner NetID marks a buyback: 0 gives false, and any owner value such
		// as 5 gives true.
		bool hasBeenPreviouslySoldToMerchantByPlayer = inventoryItemStruct.previousOwnerCreatureNetIDForBuyback.ushortValue > 0;
		uint goldValue = inventoryItemStruct.GetGoldValue(InventoryActionIntention.Buying, hasBeenPreviouslySoldToMerchantByPlayer, creatureStruct.MerchantDiscount);
		creatureStruct.PurchaseItemIfPossible(inventoryItemStruct, goldValue, updatePlayerData);
		game.DirtyMerchantCategories();
		if (canvasMenu.IsActive && canvasMenu.CurrentCategory == game.category_merchant_buyFromMerchant)
		{
			Creature creature = creatureStruct!.creature;
			if (creature != null)
			{
				canvasMenu.OnCreaturePurchasedSomething(creature, inventoryItemStruct);
			}
			else
			{
				Debug.LogWarning("WARNING: NetworkMessage_PurchaseItemFromMerchant >> creature is null");
			}
		}
	}
}
