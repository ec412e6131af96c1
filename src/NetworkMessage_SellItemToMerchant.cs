/*
 * Handles a player selling an item to a merchant; the packet names the seller, the item and the
 * merchant by NetID. Each is looked up in turn and the item must be sellable, and the first
 * failure is reported through HandleMerchantError and stops processing. On success any pending
 * sell state for this item is cleared, categories are marked dirty and the item is sold to the
 * merchant.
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

public class NetworkMessage_SellItemToMerchant : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.SellItemToMerchant;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_NetID_NetID_NetID requestStruct = new NetworkStruct_NetID_NetID_NetID(reader);
		NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
		NetID sellerNetID = requestStruct.netID_A;
		// The seller's struct is only checked for existence; the sale itself uses the item and
		// merchant structs.
		if (netIDDatabase.GetCreatureStruct(sellerNetID) == null)
		{
			HandleMerchantError(this, MerchantTransactionError.PlayerCreatureNotFound, sellerNetID, sender);
			return;
		}
		NetID itemNetID = requestStruct.netID_B;
		InventoryItemStruct inventoryItemStruct = netIDDatabase.GetInventoryItemStruct(itemNetID);
		if (inventoryItemStruct == null)
		{
			HandleMerchantError(this, MerchantTransactionError.ItemNotFound, itemNetID, sender);
			return;
		}
		NetID merchantNetID = requestStruct.netID_C;
		CreatureStruct merchantCreatureStruct = netIDDatabase.GetCreatureStruct(merchantNetID);
		if (merchantCreatureStruct == null)
		{
			HandleMerchantError(this, MerchantTransactionError.MerchantNotFound, merchantNetID, sender);
			return;
		}
		if (!inventoryItemStruct!.CanBeSoldByPlayer)
		{
			HandleMerchantError(this, MerchantTransactionError.ItemCantBeSoldByPlayer, inventoryItemStruct.netID, sender);
			return;
		}
		GameState_SellingItemToMerchantOnline gameState_SellingItemToMerchantOnline = db2!.gameState_sellingItemToMerchantOnline;
		// The waiting state is removed only when it is on the stack and waiting for this same
		// item; otherwise it is left in place.
		if (gameState_SellingItemToMerchantOnline!.IsOnStack && gameState_SellingItemToMerchantOnline!.itemNetID == itemNetID)
		{
			gameState_SellingItemToMerchantOnline!.RemoveFromStack();
		}
		game.DirtyMerchantCategories();
		inventoryItemStruct!.SellToMerchant(merchantCreatureStruct!);
	}
}
