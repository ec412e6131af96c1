/*
 * Turns a creature to face a direction received from the network. The packet is decoded into a
 * creature NetID and a Direction, the creature is looked up in the game's NetID database, and its
 * body flipper is flipped west or east. Nothing happens when the creature struct or its spawned
 * creature is missing.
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

public class NetworkMessage_MakeCreatureFaceDirection : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.MakeCreatureFaceDirection;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkCreatureDirectionStruct readStruct = new NetworkCreatureDirectionStruct(reader);
		NetID creatureNetID = readStruct.creatureNetID;
		CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct(creatureNetID);
		if (creatureStruct != null)
		{
			Creature creature = creatureStruct.creature;
			if (creature != null)
			{
				Direction direction = readStruct.direction;
				// Only West and East act; any other Direction value is ignored. Both flips pass
				// the same 0.15f argument.
				if (direction != Direction.West)
				{
					if (direction == Direction.East)
					{
						creature!.body!.flipper!.FlipEast(0.15f);
					}
				}
				else
				{
					creature!.body!.flipper!.FlipWest(0.15f);
				}
			}
		}
	}
}
