/*
 * Shows a small on-screen warning for a player. The packet carries a warning-type byte and a
 * player NetID, and the byte is cast to MiniWarningType before the warning canvas displays it for
 * that player. An unknown player ends the handler.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2 {
	public class NetworkMessage_ShowMiniWarning : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.ShowMiniWarning; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			NetworkStruct_Byte_NetID networkStruct = new NetworkStruct_Byte_NetID( reader );
			NetID playerNetID = networkStruct.netID;
			PlayerStruct playerStruct = gameStruct.netIDDatabase.GetPlayerStruct( playerNetID );
			if ( playerStruct == null ) { return; }
			
			MiniWarningType type = ( MiniWarningType ) networkStruct.Byte;
			game.canvas_miniWarnings.ShowWarning( type, playerStruct );
		}
	}
}
