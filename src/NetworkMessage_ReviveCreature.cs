/*
 * Revives a creature on behalf of a player. The packet holds the creature's NetID followed by the
 * reviving player's NetID, and the creature's OnRevived is called with that player's struct. A
 * missing creature struct, player struct or spawned creature ends processing without a log,
 * checked in that order.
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

public class NetworkMessage_ReviveCreature : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.ReviveCreature;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_NetID_NetID readStruct = new NetworkStruct_NetID_NetID(reader);
		NetID creatureNetID = readStruct.netIDA;
		NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
		CreatureStruct creatureStruct = netIDDatabase.GetCreatureStruct(creatureNetID);
		if (creatureStruct == null)
		{
			return;
		}
		NetID revivingPlayerNetID = readStruct.netIDB;
		PlayerStruct playerStruct = netIDDatabase.GetPlayerStruct(revivingPlayerNetID);
		if (playerStruct == null)
		{
			return;
		}
		Creature creature = creatureStruct.creature;
		if (creature == null)
		{
			return;
		}
		creature!.OnRevived(playerStruct);
	}
}
