/*
 * Heals the creature named by the NetID by the received amount, with the byte read as the healing
 * type and both ReceiveHealing flags passed as false; unknown creatures are ignored.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public class NetworkMessage_HealCreature : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.HealCreature; } }

		public override void ProcessReceivedPacket(
			NetworkPeer				recipient,
			NetPeer					sender,
			NetDataReader			reader,
			GameStruct				gameStruct
		) {
			NetworkStruct_NetID_UInt_Byte readStruct	= new NetworkStruct_NetID_UInt_Byte(reader);
			NetID						netID			= readStruct.netID;
			CreatureStruct				creatureStruct	= gameStruct.netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) { return; }

			uint						amount			= readStruct.UInt;
			HealingType					healingType		= (HealingType)readStruct.Byte;
			creatureStruct.ReceiveHealing(amount, false, false, healingType);
		}
	}
}
