/*
 * Serves as the base class for the network endpoints here, and OnNetworkReceive dispatches each
 * incoming packet. The first byte names the message and the matching NetworkMessage handler is
 * fetched. A GameStruct is then chosen for the sender, and the rest of the reader goes to the
 * handler. The virtual role properties return false or null here for subclasses to override.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
	public class NetworkPeer : TallowBehaviour {
		public void OnNetworkReceive( NetPeer peerThatSentMessage, NetPacketReader reader, byte channelNumber, DeliveryMethod deliveryMethod ) {
			// An empty packet has no ID byte to read, so it is logged and dropped.
			if ( reader.AvailableBytes > 0 ) {
				NetworkMessageID networkMessageID = ( NetworkMessageID ) reader.GetByte();
				NetworkMessage networkMessage = network.GetMessage( networkMessageID );
				if ( networkMessage == null ) {
					Debug.LogWarning( "WARNING: NetworkPeer.OnNetworkReceive >> message not found for messageID " + networkMessageID );
					return;
				}
				// A relay server plays one game per peer; any other peer plays the current game.
				GameStruct gameStruct = null;
				if ( IsRelayServer ) {
					// TryGetValue leaves gameStruct null when the sending peer has no entry.
					ThisRelayServer.netPeers_gameStructs.TryGetValue( peerThatSentMessage, out gameStruct );
				} else {
					gameStruct = game.currentGameStruct;
				}
				// Only handlers marked with INetworkMessage_SenderMustHaveGameStruct are dropped
				// on a null GameStruct. Unmarked handlers still run and receive null.
				if ( gameStruct == null && networkMessage is INetworkMessage_SenderMustHaveGameStruct ) {
					Debug.LogWarning( "WARNING: NetworkPeer.OnNetworkReceive >> dropped " + networkMessageID + " because its sender has no GameStruct" );
					return;
				}
				networkMessage.ProcessReceivedPacket( this, peerThatSentMessage, reader, gameStruct );
			} else {
				Debug.LogWarning( "WARNING: NETWORK: Received packet that had 0 bytes." );
			}
		}
		
		public virtual bool IsGameServer { get { return false; } }
		public virtual bool IsGameClient { get { return false; } }
		public virtual RelayServer ThisRelayServer { get { return null; } }
		public virtual bool IsRelayServer { get { return false; } }
	}
}
