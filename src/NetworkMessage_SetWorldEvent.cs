/*
 * Builds a WorldEvent directly from the rest of the packet and hands it to the game's
 * SetWorldEvent. The marker interface makes NetworkPeer drop the packet when the sender has no
 * GameStruct.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2 {
	public class NetworkMessage_SetWorldEvent : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.SetWorldEvent; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			gameStruct.SetWorldEvent( new WorldEvent( reader ) );
		}
	}
}
