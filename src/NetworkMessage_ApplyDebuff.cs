/*
 * Reads a creature NetID with pending debuff data and applies that debuff to the creature with
 * includeCountdown false; messages for unknown creatures are ignored.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public class NetworkMessage_ApplyDebuff : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.ApplyDebuff;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer		recipient,
			NetPeer			sender,
			NetDataReader	reader,
			GameStruct		gameStruct
		) {
			NetworkStruct_NetID_PendingDebuffData	readStruct		= new NetworkStruct_NetID_PendingDebuffData(reader);
			NetID									netID			= readStruct.netID;
			CreatureStruct							creatureStruct	= gameStruct.netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) { return; }

			bool									includeCountdown	= false;

			creatureStruct.ApplyDebuff(readStruct.pendingDebuffData, includeCountdown);
		}
	}
}
