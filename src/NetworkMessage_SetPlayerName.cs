/*
 * Renames a player from a received NetID and string. The name goes through PlayerStruct.SetName
 * with its broadcast flag set, and an unknown player NetID is ignored.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2 {
	public class NetworkMessage_SetPlayerName : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		// ================================ OVERRIDES ================================
		public override NetworkMessageID ID { get { return NetworkMessageID.SetPlayerName; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			NetworkStruct_NetID_String networkStruct = new NetworkStruct_NetID_String( reader );
			NetID playerNetID = networkStruct.netID;
			PlayerStruct playerStruct = gameStruct.netIDDatabase.GetPlayerStruct( playerNetID );
			if ( playerStruct == null ) {
				return;
			}
			
			// SetName receives true here, the flag named for a server rebroadcast. What it does
			// with the flag is up to SetName.
			bool messageShouldBeBroadcastByServer = true;
			playerStruct.SetName( networkStruct.String, messageShouldBeBroadcastByServer);
		}
	}
}
