using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a byte and a NetID, e.g. a warning type or error code and the player or object it concerns
	public struct NetworkStruct_Byte_NetID : INetworkMessageStruct
	{
		public byte Byte;
		public NetID netID;

		public NetworkStruct_Byte_NetID(byte newByte, NetID newNetID)
		{
			Byte = newByte;
			netID = newNetID;
		}

		public NetworkStruct_Byte_NetID(NetDataReader reader)
		{
			Byte = reader.GetByte();
			netID = new NetID(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(Byte);
			netID.AddBytesToWriter(writer);
		}
	}
}
