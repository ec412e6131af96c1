/*
 * Makes a player the captain. The packet is a bare NetID, which must name a known player, and it
 * becomes the game struct's host player NetID. A chat message announces the change, and each
 * player with a creature struct and HUD has their captain crown refreshed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using InControl;
using LiteNetLib.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tallowmere2;

public class NetworkMessage_SetCaptain : NetworkMessage
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.SetCaptain;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetID netID = new NetID(reader);
		NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
		PlayerStruct playerStruct = netIDDatabase.GetPlayerStruct(netID);
		if (playerStruct == null)
		{
			Debug.LogWarning($"WARNING: player not found for captainNetID {netID}");
			return;
		}
		gameStruct.hostPlayerNetID = netID;
		string text = New.StringBuilder(GetString("Multiplayer_PlayerXIsNowTheCaptain")).Replace("[player_name]", playerStruct!.Name).ToString();
		ChatPanel chatPanel = game.chatPanel;
		chatPanel!.CreateSystemMessage(text);
		// All players are visited, not just the new captain, so every HUD is updated after
		// hostPlayerNetID changes.
		foreach (KeyValuePair<NetID, PlayerStruct> pair in netIDDatabase.playerStructs)
		{
			PlayerStruct memberPlayerStruct = pair.Value;
			CreatureStruct creatureStruct = memberPlayerStruct!.CreatureStruct;
			if (creatureStruct != null)
			{
				HUD hud = creatureStruct!.HUD;
				if (hud != null)
				{
					hud!.SetPartyLeaderCaptainCrown(memberPlayerStruct);
				}
			}
		}
	}
}
