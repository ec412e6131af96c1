using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a NetID and a byte, e.g. a creature and a state or index
	public struct NetworkStruct_NetID_Byte : INetworkMessageStruct
	{
		public NetID netID;
		public byte Byte;

		public NetworkStruct_NetID_Byte(NetID newNetID, byte newByte)
		{
			netID = newNetID;
			Byte = newByte;
		}

		public NetworkStruct_NetID_Byte(NetDataReader reader)
		{
			netID = new NetID(reader);
			Byte = reader.GetByte();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			writer.Put(Byte);
		}
	}
}
