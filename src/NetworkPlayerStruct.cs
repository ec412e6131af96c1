/*
 * Wraps a single player NetID for messages; writing and reading both go only through NetID's own
 * serialization.
 */
using LiteNetLib.Utils;

namespace Tallowmere2 {
	public struct NetworkPlayerStruct : INetworkMessageStruct {
		public NetID playerNetID;

		public NetworkPlayerStruct( PlayerStruct playerStruct ) {
			playerNetID = playerStruct.netID;
		}
		
		public NetworkPlayerStruct( NetDataReader reader ) {
			playerNetID = new NetID( reader );
		}

		public void AddBytesToWriter( NetDataWriter writer ) {
			playerNetID.AddBytesToWriter( writer );
		}
	}
}
