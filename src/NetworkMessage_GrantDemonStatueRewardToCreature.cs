/*
 * Resolves a demon statue reward choice. The received byte indexes into the creature's oldest
 * pending reward set. The bonus reward paired with the chosen reward is granted first, then the
 * chosen reward, and the set is removed from the queue. If the creature is controlled on this
 * device, its waiting-for-reward state and quasi-modal canvas are closed. Both rewards are then
 * posted to chat.
 */
using System.Collections.Generic;
using System.Linq;

using LiteNetLib;
using LiteNetLib.Utils;

using UnityEngine;

namespace Tallowmere2
{
	public class NetworkMessage_GrantDemonStatueRewardToCreature : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.GrantDemonStatueRewardToCreature; } }

		public override void ProcessReceivedPacket(
			NetworkPeer recipient,
			NetPeer sender,
			NetDataReader reader,
			GameStruct gameStruct
		) {
			NetworkStruct_NetID_Byte		readStruct		= new NetworkStruct_NetID_Byte(reader);
			NetID							netID			= readStruct.netID;
			CreatureStruct					creatureStruct	= gameStruct.netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) { return; }

			// A null or empty queue means no reward set has arrived for this creature, so the
			// choice is logged and dropped.
			List<RewardSet>					pendingRewardSets	= creatureStruct.pendingRewardSets;
			if (pendingRewardSets == null) {
				Debug.LogWarning("WARNING: " + GetType().Name + " >> creatureStruct with netID " + netID + " -- creatureStruct.pendingRewardSets is null");
				return;
			}

			if (pendingRewardSets.Count == 0) {
				Debug.LogWarning("WARNING: " + GetType().Name + " >> creatureStruct with netID " + netID + " -- creatureStruct.pendingRewardSets.Count is 0");
				return;
			}

			byte							rewardIndex			= readStruct.Byte;
			// The choice always applies to the front of the queue, matching the append order in
			// AddRewardSetToCreature.
			RewardSet						rewardSet			= pendingRewardSets[0];
			// Bounds check on the chosen index; with three rewards, indexes 0 to 2 pass and 3 is
			// rejected.
			if (rewardSet == null || rewardSet.rewards == null || rewardIndex >= rewardSet.rewards.Count()) {
				Debug.LogWarning("WARNING: " + GetType().Name + " >> creatureStruct with netID " + netID + " -- rewardIndex " + rewardIndex + " is out of range");
				return;
			}
			Reward							reward				= rewardSet.rewards[rewardIndex];

			Reward							bonusReward			= rewardSet.GetBonusRewardFromRegularReward(reward);
			if (bonusReward != null) {
				bonusReward.RewardToCreature(creatureStruct);
			}
			reward.RewardToCreature(creatureStruct);
			// The set is removed only after both rewards are granted, and the next queued set then
			// moves to the front.
			pendingRewardSets.RemoveAt(0);

			Creature creature = creatureStruct.creature;
			if (creature) {
				// Only the device that controls this creature closes its waiting UI; other devices
				// just apply the reward.
				if (creature.IsControlledByDevice) {
					db2.gameState_waitingToReceiveReward.RemoveFromStack();
					game.quasiModalCanvas.CloseQuasiModalCanvas();
				}
			}

			// Add the reward selection to chat panel
			ChatPanel chatPanel = game.chatPanel;
			PlayerStruct playerStruct = creatureStruct.ParentPlayerStruct;
			chatPanel.CreateSystemMessage(playerStruct, reward);
			chatPanel.CreateSystemMessage(playerStruct, bonusReward);
		}
	}
}
