using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a NetID, a byte and a GibStruct, e.g. a creature, its throw event and the thrown item's gib
	public struct NetworkStruct_NetID_Byte_GibStruct : INetworkMessageStruct
	{
		public NetID netID;
		public byte Byte;
		public GibStruct gibStruct;

		public NetworkStruct_NetID_Byte_GibStruct(NetID newNetID, byte newByte, GibStruct newGibStruct)
		{
			netID = newNetID;
			Byte = newByte;
			gibStruct = newGibStruct;
		}

		/// <summary>
		/// The GibStruct is read last, because its reader consumes tagged bytes up to its END byte.
		/// </summary>
		public NetworkStruct_NetID_Byte_GibStruct(NetDataReader reader)
		{
			netID = new NetID(reader);
			Byte = reader.GetByte();
			gibStruct = GibStruct.NewFromReader(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			writer.Put(Byte);
			gibStruct.AddBytesToWriter(writer);
		}
	}
}
