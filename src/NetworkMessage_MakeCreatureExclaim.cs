/*
 * Makes a creature exclaim. Its body is snapped to the sender's reported position and turned to
 * face west or east by the direction byte. A missing creature or body ends handling.
 */
using LiteNetLib;
using LiteNetLib.Utils;

using UnityEngine;

namespace Tallowmere2
{
	public class NetworkMessage_MakeCreatureExclaim : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.MakeCreatureExclaim;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer				recipient,
			NetPeer					sender,
			NetDataReader			reader,
			GameStruct				gameStruct
		) {
			NetworkStruct_NetID_Byte_Vector2 readStruct	= new NetworkStruct_NetID_Byte_Vector2(reader);
			NetID						netID			= readStruct.netID;
			CreatureStruct				creatureStruct	= gameStruct.netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) { return; }

			Creature					creature		= creatureStruct.creature;
			if (!creature) { return; }

			CreatureBody				body			= creature.body;
			if (!body) { return; }

			Direction					direction		= (Direction)readStruct.Byte;
			Vector2						currentPosition	= readStruct.vector2;
			body.transform.position						= currentPosition;
			float						positionOffset	= currentPosition.x;
			// Faces the body toward a point 2 units along the direction. At x 10, West flips
			// toward 8 and East toward 12; any other direction leaves the point at x itself.
			if (direction == Direction.West) {
				positionOffset -= 2;
			} else if (direction == Direction.East) {
				positionOffset += 2;
			}
			body.FlipTowardsPositionX(positionOffset);
			body.Exclaim(direction);
		}
	}
}
