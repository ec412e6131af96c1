/*
 * Reads a chat message struct and adds it as a row to the game's chat panel, without touching
 * gameStruct.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public class NetworkMessage_CreateChatMessage : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.CreateChatMessage; } }

		public override void ProcessReceivedPacket(
			NetworkPeer recipient,
			NetPeer sender,
			NetDataReader reader,
			GameStruct gameStruct
		) {
			ChatPanelMessageStruct readStruct = new ChatPanelMessageStruct(reader);
			game.chatPanel.CreateRow(readStruct);
		}
	}
}
