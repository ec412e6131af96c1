using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a NetID, a ushort, and a bool, to send updates about a creature's properties
	public struct NetworkStruct_NetID_UShort_Bool : INetworkMessageStruct
	{
		public NetID netID;
		public ushort UShort;
		public bool Bool;

		public NetworkStruct_NetID_UShort_Bool(NetID newNetID, ushort newUShort, bool newBool)
		{
			netID = newNetID;
			UShort = newUShort;
			Bool = newBool;
		}

		/// <summary>
		/// The read order must match AddBytesToWriter: NetID, ushort, then bool.
		/// </summary>
		public NetworkStruct_NetID_UShort_Bool(NetDataReader reader)
		{
			netID = new NetID(reader);
			UShort = reader.GetUShort();
			Bool = reader.GetBool();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			writer.Put(UShort);
			writer.Put(Bool);
		}
	}
}
