/*
 * Handles a server report that a merchant transaction failed. The error code byte and the related
 * NetID are logged as a warning, and a red notification tells the player to check the log. The
 * online-blocking merchant game states are then removed and the merchant categories marked dirty.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using InControl;
using LiteNetLib.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tallowmere2;

public class NetworkMessage_MerchantTransactionFailed : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.MerchantTransactionFailed;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_Byte_NetID readStruct = new NetworkStruct_Byte_NetID(reader);
		// The byte is cast straight to MerchantTransactionError, so the log prints the enum name,
		// or the raw number for an undefined value.
		MerchantTransactionError error = (MerchantTransactionError)readStruct.Byte;
		NetID netID = readStruct.netID;
		Debug.LogWarning($"WARNING: NetworkMessage_MerchantTransactionFailed: {error}. relatedNetID: {netID}");
		string title = GetString("Merchant_TransactionFailed");
		string description = GetString("Feedback_PleaseCheckDebugLogForDetails");
		NotificationSystem notificationSystem = game.notificationSystem;
		NotificationSystem.CreateNotification(notificationSystem!.icon_hazard, title, description, notificationSystem!.colorProfile_red, 5f);
		device.RemoveOnlineBlockingMerchantGameStates();
		game.DirtyMerchantCategories();
	}
}
