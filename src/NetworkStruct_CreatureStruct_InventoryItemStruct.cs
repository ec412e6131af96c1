using LiteNetLib.Utils;

namespace Tallowmere2
{
	// Struct containing a CreatureStruct and an InventoryItemStruct, to spawn a creature with an item
	public struct NetworkStruct_CreatureStruct_InventoryItemStruct : INetworkMessageStruct
	{
		public CreatureStruct creatureStruct;
		public InventoryItemStruct itemStruct;

		public NetworkStruct_CreatureStruct_InventoryItemStruct(CreatureStruct newCreatureStruct, InventoryItemStruct newItemStruct)
		{
			creatureStruct = newCreatureStruct;
			itemStruct = newItemStruct;
		}

		/// <summary>
		/// The creature's record comes first and ends with its 255 byte; the item's bytes follow.
		/// </summary>
		public NetworkStruct_CreatureStruct_InventoryItemStruct(NetDataReader reader, GameStruct gameStruct)
		{
			creatureStruct = new CreatureStruct(reader, gameStruct, out bool constructedOkay);
			itemStruct = InventoryItemStruct.NewFromReader(reader);
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			creatureStruct.AddBytesToWriter(writer);
			itemStruct.AddBytesToWriter(writer);
		}
	}
}
