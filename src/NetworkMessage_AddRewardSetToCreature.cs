/*
 * Queues a reward set on the creature named by the message's NetID and ignores the message if that
 * creature is unknown. Sets are appended in arrival order, and the demon statue reward handler
 * later consumes them from the front.
 */
using System.Collections.Generic;

using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public class NetworkMessage_AddRewardSetToCreature : NetworkMessage {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.AddRewardSetToCreature;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer		recipient,
			NetPeer			sender,
			NetDataReader	reader,
			GameStruct		gameStruct
		) {
			NetworkStruct_NetID_RewardSet readStruct	= new NetworkStruct_NetID_RewardSet(reader);
			NetID netID									= readStruct.netID;
			CreatureStruct creatureStruct				= gameStruct.netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) { return; }

			// The list is created on first use, so a creature with no pending sets has a null list
			// until a set arrives.
			if (creatureStruct.pendingRewardSets == null) {
				creatureStruct.pendingRewardSets	= new List<RewardSet>();
			}
			RewardSet rewardSet						= readStruct.rewardSet;
			creatureStruct.pendingRewardSets.Add(rewardSet);
		}
	}
}
