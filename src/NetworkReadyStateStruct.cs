/*
 * Pairs a player NetID with a ReadyState for sending. The state goes on the wire as one byte after
 * the NetID, and the reader constructor reads them back in that same order.
 */
using LiteNetLib.Utils;

namespace Tallowmere2 {
	public struct NetworkReadyStateStruct : INetworkMessageStruct {
		public NetID playerNetID;
		public ReadyState readyState;

		public NetworkReadyStateStruct( NetID newPlayerNetID, ReadyState newReadyState ) {
			playerNetID = newPlayerNetID;
			readyState = newReadyState;
		}

		public NetworkReadyStateStruct( NetDataReader reader ) {
			playerNetID = new NetID( reader );
			readyState = ( ReadyState ) reader.GetByte();
		}

		public void AddBytesToWriter( NetDataWriter writer ) {
			playerNetID.AddBytesToWriter( writer );
			// Because of the byte cast, ReadyState values must fit within 0 to 255.
			writer.Put( ( byte ) readyState );
		}
	}
}
