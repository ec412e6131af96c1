/*
 * Marks a returning player as online again. The packet is a bare NetID, and the player struct is
 * looked up and its connection status set to Online. A chat system message names the player, and
 * their HUD shows the new status if both the creature struct and the HUD exist. Unknown NetIDs log
 * a warning and change nothing.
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

public class NetworkMessage_PlayerReconnected : NetworkMessage
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.PlayerReconnected;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetID netID = new NetID(reader);
		NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
		PlayerStruct playerStruct = netIDDatabase.GetPlayerStruct(netID);
		if (playerStruct == null)
		{
			Debug.LogWarning($"WARNING: NetworkMessage_PlayerReconnected >> playerStruct not found for netID {netID}");
			return;
		}
		playerStruct!.connectionStatus = ConnectionStatus.Online;
		// Unlike joining, reconnecting posts only a chat message, with no popup notification.
		string text = New.StringBuilder(GetString("Network_PlayerXReconnected")).Replace("[name]", playerStruct!.Name).ToString();
		ChatPanel chatPanel = game.chatPanel;
		chatPanel!.CreateSystemMessage(text);
		CreatureStruct creatureStruct = playerStruct!.CreatureStruct;
		if (creatureStruct != null)
		{
			HUD hud = creatureStruct!.HUD;
			if (hud != null)
			{
				hud!.SetConnectionStatus(playerStruct);
			}
		}
	}
}
