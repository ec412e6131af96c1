using LiteNetLib.Utils;

namespace Tallowmere2
{
	/// <summary>
	/// A request sent to the server: the sending player's NetID, an action byte, a ushort ID (a
	/// scripted sequence or cutscene) and a second NetID (the object it concerns, or zero).
	/// </summary>
	public struct NetworkStruct_NetID_Byte_UShort_NetID : INetworkMessageStruct
	{
		public NetID netIDA;
		public byte Byte;
		public ushort UShort;
		public NetID netIDB;

		public NetworkStruct_NetID_Byte_UShort_NetID(NetID newNetIDA, byte newByte, ushort newUShort, NetID newNetIDB)
		{
			netIDA = newNetIDA;
			Byte = newByte;
			UShort = newUShort;
			netIDB = newNetIDB;
		}

		public NetworkStruct_NetID_Byte_UShort_NetID(NetDataReader reader)
		{
			netIDA = new NetID(reader);
			Byte = reader.GetByte();
			UShort = reader.GetUShort();
			netIDB = new NetID(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netIDA.AddBytesToWriter(writer);
			writer.Put(Byte);
			writer.Put(UShort);
			netIDB.AddBytesToWriter(writer);
		}
	}
}
