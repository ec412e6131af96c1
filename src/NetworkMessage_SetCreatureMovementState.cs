/*
 * Applies a creature's position and movement direction from the network to its creature struct
 * and, when the creature is spawned, to its body.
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

public class NetworkMessage_SetCreatureMovementState : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.SetCreatureMovementState;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkCreatureMovementStateStruct movementStruct = new NetworkCreatureMovementStateStruct(reader);
		ApplyMovementMessageToGameStruct(gameStruct, movementStruct);
	}

	private bool ApplyMovementMessageToGameStruct(GameStruct gameStruct, NetworkCreatureMovementStateStruct movementStruct)
	{
		CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct(movementStruct.creatureNetID);
		if (creatureStruct == null)
		{
			return false;
		}
		Vector2 position = movementStruct.position;
		// The struct's body position is set first, with true as the second argument, before any
		// spawned creature is touched.
		creatureStruct.SetCurrentBodyWorldPosition(position, true);
		Direction direction = (creatureStruct!.movementDirection = movementStruct.direction);
		// facingWest is true only for West; East or any other direction sets it to false.
		creatureStruct.facingWest = direction == Direction.West;
		Creature creature = creatureStruct.creature;
		if (creature != null)
		{
			CreatureBody body = creature!.body;
			if (body != null)
			{
				body!.pendingMovementDirection = direction;
				// Assigning a Vector2 to transform.position converts it to a Vector3 with z set to
				// 0; for example, (4, -2) becomes (4, -2, 0).
				body.transform.position = position;
			}
		}
		return true;
	}
}
