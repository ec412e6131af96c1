/*
 * Applies a creature body choice received over the network. The packet holds the creature NetID
 * and the body ID as a ushort, and the change is made by QuasiModalCanvas.SetCreatureBody_Part2.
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

public class NetworkMessage_SetCreatureBody2 : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.SetCreatureBody2;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_NetID_UShort readStruct = new NetworkStruct_NetID_UShort(reader);
		NetID netID = readStruct._netID;
		CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct(netID);
		if (creatureStruct != null)
		{
			CreatureBodyID creatureBodyID = (CreatureBodyID)readStruct._ushort;
			QuasiModalCanvas.SetCreatureBody_Part2(creatureBodyID, creatureStruct);
			Creature creature = creatureStruct.creature;
			// When the creature belongs to a player, the camera is set and warped to player one or
			// to the couch co-op target, passing false.
			if (creature != null && creature!.player != null)
			{
				game.SetAndWarpCameraToPlayer1CreatureOrCouchCoopCameraTarget(false);
			}
		}
	}
}
