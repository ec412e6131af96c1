/*
 * Moves a spawned creature's body to a received position and activates the creature if needed;
 * unknown or unspawned creatures are ignored.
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

public class NetworkMessage_SetCreaturePosition : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.SetCreaturePosition;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_NetID_Vector2 readStruct = new NetworkStruct_NetID_Vector2(reader);
		NetID netID = readStruct.netID;
		CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct(netID);
		if (creatureStruct != null)
		{
			Vector2 position = readStruct.vector2;
			Creature creature = creatureStruct.creature;
			if (creature != null)
			{
				CreatureBody body = creature!.body;
				if (body != null)
				{
					// The Vector2 becomes a Vector3 with z set to 0. SetActiveIfNeeded is called
					// after the move, so the body is already in place when the creature is
					// activated.
					body.transform.position = position;
					creature!.SetActiveIfNeeded();
				}
			}
		}
	}
}
