using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a byte, a ushort and a NetID, e.g. a cutscene action, the scripted sequence ID and the object it concerns
	public struct NetworkStruct_Byte_UShort_NetID : INetworkMessageStruct
	{
		public byte Byte;
		public ushort UShort;
		public NetID netID;

		public NetworkStruct_Byte_UShort_NetID(byte newByte, ushort newUShort, NetID newNetID)
		{
			Byte = newByte;
			UShort = newUShort;
			netID = newNetID;
		}

		public NetworkStruct_Byte_UShort_NetID(NetDataReader reader)
		{
			Byte = reader.GetByte();
			UShort = reader.GetUShort();
			netID = new NetID(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(Byte);
			writer.Put(UShort);
			netID.AddBytesToWriter(writer);
		}
	}
}
