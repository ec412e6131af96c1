/*
 * Makes a creature perform a katana teleport. It starts from the sender's reported position and
 * targets a point 5 units ahead in the facing direction. The body's local position before the move
 * is passed along as the previous position.
 */
using LiteNetLib;
using LiteNetLib.Utils;

using UnityEngine;

namespace Tallowmere2
{
	public class NetworkMessage_MakeCreatureDoKatanaTeleport : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.MakeCreatureDoKatanaTeleport;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer				recipient,
			NetPeer					sender,
			NetDataReader			reader,
			GameStruct				gameStruct
		) {
			NetworkStruct_NetID_Vector2_Bool readStruct	= new NetworkStruct_NetID_Vector2_Bool(reader);
			NetID						netID			= readStruct.netID;
			CreatureStruct				creatureStruct	= gameStruct.netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) {
				return;
			}
			Vector2						currentPosition	= readStruct.vector2;
			bool						isFacingRight	= readStruct.Bool;
			Creature					creature		= creatureStruct.creature;
			if (!creature) { return; }

			CreatureBody				body		= creature.body;
			if (!body) { return; }

			Vector2						previousPosition	= body.transform.position;
			// For example, a reported x of 10 gives a target of 15 when facing right and 5 when
			// facing left.
			float						offset				= isFacingRight ? 5.0f : -5.0f;
			float						targetPositionX		= currentPosition.x + offset;
			AlterantExtension_KatanaTeleport.DoKatanaTeleport(creature, previousPosition, currentPosition, targetPositionX);
		}
	}
}
