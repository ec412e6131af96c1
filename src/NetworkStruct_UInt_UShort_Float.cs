/*
 * Writes a uint, a ushort and a float in that fixed order and reads them back in the same order;
 * unlike the struct types beside it, this is a class, so instances are passed by reference.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Message containing a uint, a ushort, and a float
	public class NetworkStruct_UInt_UShort_Float : INetworkMessageStruct
	{
		public uint UInt;
		public ushort UShort;
		public float Float;

		public NetworkStruct_UInt_UShort_Float(uint newUInt, ushort newUShort, float newFloat)
		{
			UInt = newUInt;
			UShort = newUShort;
			Float = newFloat;
		}

		public NetworkStruct_UInt_UShort_Float(NetDataReader reader)
		{
			UInt = reader.GetUInt();
			UShort = reader.GetUShort();
			Float = reader.GetFloat();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(UInt);
			writer.Put(UShort);
			writer.Put(Float);
		}
	}
}
