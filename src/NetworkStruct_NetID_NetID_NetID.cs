/*
 * Bundles three NetIDs into one network message. They are read back in the order A, B, C in which
 * AddBytesToWriter writes them.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing three NetIDs, e.g. a seller, the item being sold and the merchant
	public struct NetworkStruct_NetID_NetID_NetID : INetworkMessageStruct
	{
		public NetID netID_A;
		public NetID netID_B;
		public NetID netID_C;

		public NetworkStruct_NetID_NetID_NetID(NetID newNetID_A, NetID newNetID_B, NetID newNetID_C)
		{
			netID_A = newNetID_A;
			netID_B = newNetID_B;
			netID_C = newNetID_C;
		}

		public NetworkStruct_NetID_NetID_NetID(NetDataReader reader)
		{
			// The NetIDs are read one after another, so a change of order on one side must be
			// matched on the other, or the roles swap.
			netID_A = new NetID(reader);
			netID_B = new NetID(reader);
			netID_C = new NetID(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID_A.AddBytesToWriter(writer);
			netID_B.AddBytesToWriter(writer);
			netID_C.AddBytesToWriter(writer);
		}
	}
}
