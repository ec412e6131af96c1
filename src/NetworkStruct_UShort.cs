/*
 * Wraps a single ushort, written and read as one value with nothing before it.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a ushort value
	public struct NetworkStruct_UShort : INetworkMessageStruct
	{
		public ushort UShort;

		public NetworkStruct_UShort(ushort newUShort)
		{
			UShort = newUShort;
		}

		public NetworkStruct_UShort(NetDataReader reader)
		{
			UShort = reader.GetUShort();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(UShort);
		}
	}
}
