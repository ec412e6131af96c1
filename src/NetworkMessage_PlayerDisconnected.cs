/*
 * Handles a player leaving in one of two ways, chosen by a byte in the packet. A soft disconnect
 * keeps the player and marks them offline on their HUD. A hard disconnect returns their creature
 * to the pool, disables the HUD and removes the creature and player structs from the NetID
 * database. Both end with a notification and a chat system message naming the player.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Text;
using InControl;
using LiteNetLib.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tallowmere2;

public class NetworkMessage_PlayerDisconnected : NetworkMessage
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.PlayerDisconnected;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_NetID_Byte readStruct = new NetworkStruct_NetID_Byte(reader);
		NetID netID = readStruct.netID;
		NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
		PlayerStruct playerStruct = netIDDatabase.GetPlayerStruct(netID);
		if (playerStruct == null)
		{
			Debug.LogWarning($"WARNING: playerStruct not found for netID {netID}");
			return;
		}
		StringBuilder stringBuilder = new StringBuilder();
		NotificationSystem notificationSystem = game.notificationSystem;
		// Grey is the default colour; only a soft disconnect switches it to red. An unknown
		// disconnection byte leaves the text empty and the colour grey.
		NotificationColorProfile notificationColorProfile = notificationSystem!.colorProfile_grey;
		switch ((PlayerDisconnectionType)readStruct.Byte)
		{
		case PlayerDisconnectionType.Soft:
		{
			playerStruct!.connectionStatus = ConnectionStatus.Offline;
			CreatureStruct playerCreatureStruct = playerStruct.CreatureStruct;
			if (playerCreatureStruct != null)
			{
				HUD playerHUD = playerCreatureStruct!.HUD;
				if (playerHUD != null)
				{
					playerHUD!.SetConnectionStatus(playerStruct);
				}
			}
			stringBuilder.Add(GetString("Network_PlayerXWentOffline"));
			notificationColorProfile = notificationSystem!.colorProfile_red;
			break;
		}
		case PlayerDisconnectionType.Hard:
		{
			CreatureStruct creatureStruct = playerStruct.CreatureStruct;
			if (creatureStruct != null)
			{
				HUD hud = creatureStruct!.HUD;
				Creature creature = creatureStruct!.creature;
				if (creature != null)
				{
					bool keepHUDEnabled = false;
					creature!.ReturnCreatureToPool(keepHUDEnabled);
				}
				if (hud != null)
				{
					hud!.DisableHUD();
				}
			}
			// The creature struct is removed before the player struct. playerStruct is still held
			// locally afterwards, so its Name can be read for the message below.
			bool removeAllCreatureReferences = true;
			if (creatureStruct != null)
			{
				netIDDatabase.RemoveCreatureStruct(creatureStruct!.netID, removeAllCreatureReferences);
			}
			netIDDatabase!.RemovePlayerStruct(netID);
			stringBuilder.Add(GetString("Network_PlayerXLeft"));
			break;
		}
		}
		// The [player_name] placeholder is filled after the switch, so both localized strings must
		// use that exact token.
		stringBuilder!.Replace("[player_name]", playerStruct!.Name);
		string title = GetString("Network_PlayerDisconnected_Basic");
		string text = stringBuilder.ToString();
		NotificationSystem.CreateNotification(notificationSystem!.icon_person, title, text, notificationColorProfile, 5f);
		game!.chatPanel!.CreateSystemMessage(text);
	}
}
