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
		NetID netID = requestStruct.netID_A;
		if (netIDDatabase.GetCreatureStruct(netID) == null)
		{
			HandleMerchantError(this, MerchantTransactionError.PlayerCreatureNotFound, netID, sender);
			return;
		}
		NetID netID2 = requestStruct.netID_B;
		InventoryItemStruct inventoryItemStruct = netIDDatabase.GetInventoryItemStruct(netID2);
		if (inventoryItemStruct == null)
		{
			HandleMerchantError(this, MerchantTransactionError.ItemNotFound, netID2, sender);
			return;
		}
		NetID netID3 = requestStruct.netID_C;
		CreatureStruct creatureStruct = netIDDatabase.GetCreatureStruct(netID3);
		if (creatureStruct == null)
		{
			HandleMerchantError(this, MerchantTransactionError.MerchantNotFound, netID3, sender);
			return;
		}
		if (!inventoryItemStruct!.CanBeSoldByPlayer)
		{
			HandleMerchantError(this, MerchantTransactionError.ItemCantBeSoldByPlayer, inventoryItemStruct.netID, sender);
			return;
		}
		GameState_SellingItemToMerchantOnline gameState_SellingItemToMerchantOnline = db2!.gameState_sellingItemToMerchantOnline;
		if (gameState_SellingItemToMerchantOnline!.IsOnStack && gameState_SellingItemToMerchantOnline!.itemNetID == netID2)
		{
			gameState_SellingItemToMerchantOnline!.RemoveFromStack();
		}
		game.DirtyMerchantCategories();
		inventoryItemStruct!.SellToMerchant(creatureStruct!);
	}
}
