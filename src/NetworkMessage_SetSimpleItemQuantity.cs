/*
 * Binds the SetSimpleItemQuantity message ID to a receive handler with an empty body, so such a
 * packet changes no state once NetworkPeer hands it over.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2 {
	public class NetworkMessage_SetSimpleItemQuantity : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.SetSimpleItemQuantity; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
		}
	}
}
