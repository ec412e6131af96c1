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
		NetworkStruct_NetID_Float_Float_Vector2_Vector2 networkStruct_NetID_Float_Float_Vector_ = new NetworkStruct_NetID_Float_Float_Vector2_Vector2(reader);
		NetID netID = networkStruct_NetID_Float_Float_Vector_.netID;
		CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct(netID);
		if (creatureStruct != null)
		{
			float floatA = networkStruct_NetID_Float_Float_Vector_.floatA;
			float floatB = networkStruct_NetID_Float_Float_Vector_.floatB;
			Vector2 vector2A = networkStruct_NetID_Float_Float_Vector_.vector2A;
			Vector2 vector2B = networkStruct_NetID_Float_Float_Vector_.vector2B;
			Creature creature = creatureStruct.creature;
			if (!(creature == null))
			{
				CreatureBody body = creature!.body;
				if (!(body == null))
				{
					Rigidbody2D thisRigidbody = body!.thisRigidbody;
					thisRigidbody.rotation = floatA;
					thisRigidbody.angularVelocity = floatB;
					thisRigidbody.velocity = vector2A;
					thisRigidbody.position = vector2B;
					((Component)body).transform.position = vector2B;
				}
			}
		}
	}
}
