/*
 * Applies a creature state to the creature named by the NetID. The ushort selects the state and
 * the float is passed to AffectCreature. Nothing happens when the creature struct or live creature
 * is missing.
 */
using LiteNetLib;
using LiteNetLib.Utils;

using UnityEngine;

namespace Tallowmere2
{
	public class NetworkMessage_AffectCreatureWithCreatureState : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.AffectCreatureWithCreatureState;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer		recipient,
			NetPeer			sender,
			NetDataReader	reader,
			GameStruct		gameStruct
		) {
			NetworkStruct_NetID_UShort_Float	readStruct	=	new NetworkStruct_NetID_UShort_Float(reader);
			NetID								netID		=	readStruct._netID;
			CreatureStruct						creatureStruct	=	gameStruct.netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) { return; }

			Creature							creature	=	creatureStruct.creature;
			if (!creature) { return; }

			CreatureStateID						stateID		=	(CreatureStateID)readStruct._ushort;
			CreatureState						state		=	db.GetCreatureStateByID(stateID);
			// A state already on the creature's stack is not applied again, so a repeated message
			// does not stack the same state twice.
			if (!creature.StateStackContains(stateID)) {
				CreatureState.AffectCreature(state, creature, readStruct._float);
			}
		}
	}
}
