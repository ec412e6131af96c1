using LiteNetLib.Utils;

namespace Tallowmere2
{
	/// <summary>
	/// A leading byte (the cutscene action) followed by a list of NetIDs, e.g. the players that
	/// voted to skip a cutscene. The count goes on the wire as a byte, so at most 255 NetIDs.
	/// </summary>
	public struct NetworkStruct_Byte_NetIDArray : INetworkMessageStruct
	{
		public byte Byte;
		public NetID[] netIDs;

		public NetworkStruct_Byte_NetIDArray(byte newByte, NetID[] newNetIDs)
		{
			Byte = newByte;
			netIDs = newNetIDs;
		}

		public NetworkStruct_Byte_NetIDArray(NetDataReader reader)
		{
			Byte = reader.GetByte();
			int count = reader.GetByte();
			netIDs = new NetID[count];
			for (int i = 0; i < count; i++)
			{
				netIDs[i] = new NetID(reader);
			}
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(Byte);
			int count = netIDs == null ? 0 : netIDs.Length;
			writer.Put((byte)count);
			for (int i = 0; i < count; i++)
			{
				netIDs[i].AddBytesToWriter(writer);
			}
		}
	}
}
