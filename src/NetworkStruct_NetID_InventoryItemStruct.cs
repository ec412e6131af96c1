/*
 * Carries a creature's NetID and an inventory item as one network message. The NetID is written
 * and read first and the item's bytes follow, so both sides must keep that order.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a creature's NetID and an InventoryItemStruct given to it
	public struct NetworkStruct_NetID_InventoryItemStruct : INetworkMessageStruct
	{
		public NetID netID;
		public InventoryItemStruct itemStruct;

		public NetworkStruct_NetID_InventoryItemStruct(NetID newNetID, InventoryItemStruct newItemStruct)
		{
			netID = newNetID;
			itemStruct = newItemStruct;
		}

		public NetworkStruct_NetID_InventoryItemStruct(NetDataReader reader)
		{
			netID = new NetID(reader);
			itemStruct = InventoryItemStruct.NewFromReader(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			netID.AddBytesToWriter(writer);
			itemStruct.AddBytesToWriter(writer);
		}
	}
}
