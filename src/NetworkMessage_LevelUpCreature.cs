/*
 * Reads a creature NetID and levels that creature up within the current game struct, ignoring
 * unknown creatures.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public class NetworkMessage_LevelUpCreature : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.LevelUpCreature;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer recipient,
			NetPeer sender,
			NetDataReader reader,
			GameStruct gameStruct
		) {
			NetID					netID			= new NetID(reader);
			CreatureStruct			creatureStruct	= gameStruct.netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) { return; }

			creatureStruct.LevelUp(gameStruct, out RewardSet updatedRewardSet);
		}
	}
}
