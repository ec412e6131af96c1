/*
 * Pairs a ushort with a KittenShelfStruct. The ushort goes first on the wire, then the shelf
 * struct writes and reads its own bytes, so both sides depend on KittenShelfStruct's layout
 * staying in step.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	public struct NetworkStruct_UShort_KittenShelfStruct : INetworkMessageStruct
	{
		public ushort UShort;
		public KittenShelfStruct kittenShelfStruct;

		public NetworkStruct_UShort_KittenShelfStruct(ushort newUShort, KittenShelfStruct newShelfStruct)
		{
			this.UShort = newUShort;
			this.kittenShelfStruct = newShelfStruct;
		}

		public NetworkStruct_UShort_KittenShelfStruct(NetDataReader reader)
		{
			this.UShort = reader.GetUShort();
			this.kittenShelfStruct = new KittenShelfStruct(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(UShort);
			kittenShelfStruct.AddBytesToWriter(writer);
		}
	}
}
