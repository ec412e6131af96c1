/*
 * Applies a received jump to a creature. The packet carries a creature NetID and two vectors: the
 * first is the world position and the second the jump velocity. Both are stored on the creature's
 * body together with a flag marking the jump as coming from the network.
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

public class NetworkMessage_MakeCreatureJump : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.MakeCreatureJump;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_NetID_Vector2_Vector2 jumpStruct = new NetworkStruct_NetID_Vector2_Vector2(reader);
		ApplyJumpMessageToGameStruct(gameStruct, jumpStruct);
	}

	/// <summary>
	/// Returns false only when the NetID has no creature struct; a struct whose creature is not
	/// spawned still returns true and changes nothing.
	/// </summary>
	private bool ApplyJumpMessageToGameStruct(GameStruct gameStruct, NetworkStruct_NetID_Vector2_Vector2 jumpStruct)
	{
		NetID netID = jumpStruct.netID;
		CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct(netID);
		if (creatureStruct == null)
		{
			return false;
		}
		Vector2 worldPosition = jumpStruct.vector2A;
		Creature? creature = creatureStruct.creature;
		if (creature != null)
		{
			CreatureBody? body = creature!.body;
			// The jump is triggered first, then the network flag, velocity and position are set on
			// the same body.
			body!.SetJumpTrue();
			body!.jump_receivedFromNetwork = true;
			body!.jump_receivedFromNetwork_velocity = jumpStruct.vector2B;
			body!.jump_receivedFromNetwork_worldPosition = worldPosition;
		}
		return true;
	}
}
