using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing two NetIDs and a ushort, e.g. a creature, its starting weapon and its character class
	public struct NetworkStruct_NetID_NetID_UShort : INetworkMessageStruct
	{
		public NetID netIDA;
		public NetID netIDB;
		public ushort UShort;

		public NetworkStruct_NetID_NetID_UShort(NetID newNetIDA, NetID newNetIDB, ushort newUShort)
		{
			netIDA = newNetIDA;
			netIDB = newNetIDB;
			UShort = newUShort;
		}

		public NetworkStruct_NetID_NetID_UShort(NetDataReader reader)
		{
			netIDA = new NetID(reader);
			netIDB = new NetID(reader);
			UShort = reader.GetUShort();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netIDA.AddBytesToWriter(writer);
			netIDB.AddBytesToWriter(writer);
			writer.Put(UShort);
		}
	}
}
