/*
 * Overwrites a spawned creature's physics state with received values. Rotation and angular
 * velocity come from the two floats, velocity from the first vector and position from the second.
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

public class NetworkMessage_SetCreatureRotationAndAngularVelocity : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.SetCreatureRotationAndAngularVelocity;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_NetID_Float_Float_Vector2_Vector2 readStruct = new NetworkStruct_NetID_Float_Float_Vector2_Vector2(reader);
		NetID netID = readStruct.netID;
		CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct(netID);
		if (creatureStruct != null)
		{
			float rotation = readStruct.floatA;
			float angularVelocity = readStruct.floatB;
			Vector2 velocity = readStruct.vector2A;
			Vector2 position = readStruct.vector2B;
			Creature creature = creatureStruct.creature;
			if (!(creature == null))
			{
				CreatureBody body = creature!.body;
				if (!(body == null))
				{
					Rigidbody2D thisRigidbody = body!.thisRigidbody;
					thisRigidbody.rotation = rotation;
					thisRigidbody.angularVelocity = angularVelocity;
					thisRigidbody.velocity = velocity;
					// Position is written to both the rigidbody and the transform, with z set to 0
					// on the transform, so the transform matches immediately as well.
					thisRigidbody.position = position;
					body.transform.position = position;
				}
			}
		}
	}
}
