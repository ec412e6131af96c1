/*
 * Sets a creature's AI state from a packet holding its NetID and a state byte; unknown creatures
 * are ignored.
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

public class NetworkMessage_SetCreatureAIState : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.SetCreatureAIState;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_NetID_Byte readStruct = new NetworkStruct_NetID_Byte(reader);
		NetID netID = readStruct.netID;
		CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct(netID);
		if (creatureStruct != null)
		{
			// The byte is cast directly to CreatureAIState and stored on the creature struct, not
			// the spawned creature, so it is set even when no creature is spawned.
			CreatureAIState creatureAIState = (CreatureAIState)readStruct.Byte;
			creatureStruct!.creatureAIState = creatureAIState;
		}
	}
}
