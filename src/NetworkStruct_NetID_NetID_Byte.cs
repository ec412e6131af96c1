using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing two NetIDs and a byte, e.g. a reviver, the creature being revived and the revive action
	public struct NetworkStruct_NetID_NetID_Byte : INetworkMessageStruct
	{
		public NetID netIDA;
		public NetID netIDB;
		public byte Byte;

		public NetworkStruct_NetID_NetID_Byte(NetID newNetIDA, NetID newNetIDB, byte newByte)
		{
			netIDA = newNetIDA;
			netIDB = newNetIDB;
			Byte = newByte;
		}

		public NetworkStruct_NetID_NetID_Byte(NetDataReader reader)
		{
			netIDA = new NetID(reader);
			netIDB = new NetID(reader);
			Byte = reader.GetByte();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netIDA.AddBytesToWriter(writer);
			netIDB.AddBytesToWriter(writer);
			writer.Put(Byte);
		}
	}
}
