/*
 * Adds the received number of souls to the creature named by the NetID by calling IncreaseSouls
 * with the current game struct; unknown creatures are ignored.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public class NetworkMessage_IncreaseSoulsForCreature : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.IncreaseSoulsForCreature;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer		recipient,
			NetPeer			sender,
			NetDataReader	reader,
			GameStruct		gameStruct
		) {
			NetworkStruct_NetID_UInt		readStruct		= new NetworkStruct_NetID_UInt(reader);
			NetID							netID			= readStruct.netID;
			CreatureStruct					creatureStruct	= gameStruct.netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) { return; }

			uint							amount			= readStruct.UInt;
			creatureStruct.IncreaseSouls(amount, gameStruct, out RewardSet updatedRewardSet);
		}
	}
}
