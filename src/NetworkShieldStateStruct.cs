/*
 * Carries a creature NetID and a shield state for SetShieldState messages. The NetID is written
 * first and the state follows as one byte, and they are read back in that order. Null gives a
 * placeholder built from NetID.zero and ShieldState.Null.
 */
using LiteNetLib.Utils;

namespace Tallowmere2 {
	public struct NetworkShieldStateStruct : INetworkMessageStruct {
		public NetID creatureNetID;
		public ShieldState shieldState;
        
		public NetworkShieldStateStruct( NetID newCreatureNetID, ShieldState newShieldState ) {
			creatureNetID = newCreatureNetID;
			shieldState = newShieldState;
		}
        
		public NetworkShieldStateStruct( NetDataReader reader ) {
			creatureNetID = new NetID( reader );
			shieldState = ( ShieldState ) reader.GetByte();
		}
        
		public void AddBytesToWriter( NetDataWriter writer ) {
			creatureNetID.AddBytesToWriter( writer );
			// Because of the byte cast, ShieldState values must fit within 0 to 255.
			writer.Put( ( byte ) shieldState );
		}
		
		public static NetworkShieldStateStruct Null {
			get { return new NetworkShieldStateStruct( NetID.zero, ShieldState.Null ); }
		}
	}
}
