/*
 * Adds a newly joined player to the game. The packet yields a player struct, its creature struct
 * and its inventory items; each gets the game's NetID database as parent and is inserted into it.
 * The creature is then spawned, a notification and a chat message announce the player, the online
 * info panel is refreshed and player colliders are set to ignore each other.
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

public class NetworkMessage_PlayerJoinedGame : NetworkMessage
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.PlayerJoinedGame;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkPlayerJoinedGameStruct readStruct = new NetworkPlayerJoinedGameStruct(reader, gameStruct);
		PlayerStruct playerStruct = readStruct.playerStruct;
		CreatureStruct creatureStruct = readStruct.creatureStruct;
		NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
		playerStruct!.parentNetIDDatabase = netIDDatabase;
		netIDDatabase.InsertPlayerStruct(playerStruct);
		creatureStruct!.parentNetIDDatabase = netIDDatabase;
		netIDDatabase.InsertCreatureStruct(creatureStruct);
		foreach (InventoryItemStruct itemStruct in readStruct.itemStructs)
		{
			itemStruct!.parentNetIDDatabase = gameStruct.netIDDatabase;
			gameStruct.netIDDatabase!.InsertInventoryItemStruct(itemStruct);
		}
		bool shouldRegisterAnnouncements = false;
		// Announcements are not registered for the spawned creature, and it is set inactive if
		// needed straight after creation.
		Creature.InstantiateCreature(creatureStruct, game.seedFactory_generic, shouldRegisterAnnouncements).SetInactiveIfNeeded();
		string text = New.StringBuilder(GetString("Network_PlayerXJoined")).Replace("[name]", playerStruct!.Name).ToString();
		NotificationSystem notificationSystem = game.notificationSystem;
		NotificationSystem.CreateNotification(notificationSystem!.icon_person, GetString("Network_PlayerConnected_Basic"), text, notificationSystem!.colorProfile_default, 5f);
		game!.chatPanel!.CreateSystemMessage(text);
		game.miniPauseMenu.onlineInfoContainer.UpdateOnlineGameInfo(false, true, false);
		// This runs last, after the creature is spawned, so the new player's creature exists when
		// the player collisions are set up.
		gameStruct!.MakePlayerCollidersIgnorePlayerCollisions();
	}
}
