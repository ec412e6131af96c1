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
		NetworkStruct_NetID_NetID networkStruct_NetID_NetID = new NetworkStruct_NetID_NetID(reader);
		NetID netIDA = networkStruct_NetID_NetID.netIDA;
		NetID netIDB = networkStruct_NetID_NetID.netIDB;
		NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
		bool flag = false;
		CreatureStruct creatureStruct = netIDDatabase.GetCreatureStruct(netIDA);
		if (creatureStruct == null)
		{
			HandleMerchantError(this, MerchantTransactionError.PlayerCreatureNotFound, netIDA, sender);
			flag = true;
		}
		InventoryItemStruct inventoryItemStruct = netIDDatabase.GetInventoryItemStruct(netIDB);
		if (inventoryItemStruct == null)
		{
			HandleMerchantError(this, MerchantTransactionError.ItemNotFound, netIDB, sender);
			flag = true;
		}
		GameState_PurchasingItemFromMerchantOnline gameState_PurchasingItemFromMerchantOnline = db2!.gameState_purchasingItemFromMerchantOnline;
		if (gameState_PurchasingItemFromMerchantOnline!.IsOnStack && gameState_PurchasingItemFromMerchantOnline!.itemNetID == netIDB)
		{
			gameState_PurchasingItemFromMerchantOnline!.RemoveFromStack();
		}
		if (flag)
		{
			Debug.LogWarning((object)"NetworkMessage_PurchaseItemFromMerchant: Cancelling transaction due to error");
			return;
		}
		bool updatePlayerData = true;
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
				Debug.LogWarning((object)"WARNING: NetworkMessage_PurchaseItemFromMerchant >> creature is null");
			}
		}
	}
}
