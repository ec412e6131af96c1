/*
 * Bundles what is needed to describe one dungeon room over the network: an optional home-merchant
 * inventory, the room itself, and lists of creatures, room objects, items, creature positions,
 * gibs and kitten-shelf changes. AddBytesToWriter writes a flag and the optional inventory, then
 * the room, then each list as a count followed by its entries. The reader constructor mirrors that
 * exact order, so any change to one side must be made on the other. Creatures, objects and items
 * use ushort counts; positions, gibs and shelf changes use byte counts.
 */
using System.Collections.Generic;
using LiteNetLib.Utils;
using UnityEngine.Tilemaps;

namespace Tallowmere2
{
	public class NetworkedRoomStructBlob : INetworkMessageStruct
	{
		/// <summary>
		/// Defaults to false, so a newly built blob sends no inventory; homeMerchantInventoryStruct
		/// is written and read only when this is true.
		/// </summary>
		public bool					homeMerchantRefreshedStock	= false;
		public InventoryStruct		homeMerchantInventoryStruct;
		
		public DungeonRoomStruct					roomStruct;
		/// <summary>
		/// The lists start empty rather than null, so the writer can always take Count and iterate
		/// them, and the reader constructor can add to them directly.
		/// </summary>
		public List<CreatureStruct>					creatureStructs				= new List<CreatureStruct>();
		public List<DungeonRoomObjectStruct>		objectStructs				= new List<DungeonRoomObjectStruct>();
		public List<InventoryItemStruct>			itemStructs					= new List<InventoryItemStruct>();
		public List<NetworkCreaturePositionStruct>	creaturePositions			= new List<NetworkCreaturePositionStruct>();
		public List<GibStruct>						gibStructs					= new List<GibStruct>();
		public List<KittenShelfStruct>				kittenShelfStructChanges	= new List<KittenShelfStruct>();

		// Constructor
		public NetworkedRoomStructBlob(DungeonRoomStruct newRoomStruct)
		{
			roomStruct = newRoomStruct;
		}

		// Read
		public NetworkedRoomStructBlob(NetDataReader reader, GameStruct gameStruct)
		{
			// Was the home merchant's stock refreshed?
			homeMerchantRefreshedStock = reader.GetBool();
			if (homeMerchantRefreshedStock)
			{
				homeMerchantInventoryStruct = new InventoryStruct(reader);
			}

			// Room struct
			roomStruct = new DungeonRoomStruct(reader);

			// Creature structs
			ushort totalCreatureStructs = reader.GetUShort();
			if (totalCreatureStructs > 0)
			{
				for (ushort i = 0; i < totalCreatureStructs; i++)
				{
					bool newCreatureCanBeOwned;
					CreatureStruct structObj = new CreatureStruct(reader, gameStruct, out newCreatureCanBeOwned);
					creatureStructs.Add(structObj);
				}
			}

			// Dungeon room object structs
			ushort totalObjectStructs = reader.GetUShort();
			if (totalObjectStructs > 0)
			{
				for (ushort i = 0; i < totalObjectStructs; i++)
				{
					DungeonRoomObjectStruct roomStruct = DungeonRoomObjectStruct.NewFromReader(reader);
					objectStructs.Add(roomStruct);
				}
			}

			// Inventory item structs
			ushort totalItemStructs = reader.GetUShort();
			if (totalItemStructs > 0)
			{
				for (ushort i = 0; i < totalItemStructs; i++)
				{
					InventoryItemStruct itemStruct = InventoryItemStruct.NewFromReader(reader);
					itemStructs.Add(itemStruct);
				}
			}

			// Creature "placeholder" positions
			byte totalCreaturePositions = reader.GetByte();
			// Positions, gibs and shelf changes have one-byte counts, so each can carry at most
			// 255 entries per blob.
			if (totalCreaturePositions > 0)
			{
				for (byte i = 0; i < totalCreaturePositions; i++)
				{
					NetworkCreaturePositionStruct navAgentStruct = new NetworkCreaturePositionStruct(reader);
					creaturePositions.Add(navAgentStruct);
				}
			}

			// Gib structs
			byte totalGibStructs = reader.GetByte();
			if (totalGibStructs > 0)
			{
				for (byte i = 0; i < totalGibStructs; i++)
				{
					GibStruct gibStruct = GibStruct.NewFromReader(reader);
					gibStructs.Add(gibStruct);
				}
			}
			
			// Kitten shelf changes
			byte totalKittenShelfStructChanges = reader.GetByte();
			if (totalKittenShelfStructChanges > 0)
			{
				for (byte i = 0; i < totalKittenShelfStructChanges; i++)
				{
					KittenShelfStruct itemStruct = new KittenShelfStruct(reader);
					kittenShelfStructChanges.Add(itemStruct);
				}
			}
		}

		// Put
		public void AddBytesToWriter(NetDataWriter writer)
		{
			// Was the home merchant's stock refreshed?
			writer.Put(homeMerchantRefreshedStock);
			if (homeMerchantRefreshedStock)
			{
				// homeMerchantInventoryStruct must be set whenever the flag is true, because the
				// reader expects inventory bytes exactly when it reads true.
				homeMerchantInventoryStruct.AddBytesToWriter(writer);
			}
			
			// Room struct
			roomStruct.AddBytesToWriter(writer);

			// Creature structs
			ushort totalCreatureStructs = (ushort)creatureStructs.Count;
			// The ushort count limits creatures, objects and items to 65535 each; the reader loops
			// with a ushort index against the same count.
			writer.Put(totalCreatureStructs);
			foreach (CreatureStruct creature in creatureStructs)
			{
				creature.AddBytesToWriter(writer);
			}
			
			// Dungeon room object structs
			ushort totalObjectStructs = (ushort)objectStructs.Count;
			writer.Put(totalObjectStructs);
			foreach (DungeonRoomObjectStruct roomStruct in objectStructs)
			{
				roomStruct.AddBytesToWriter(writer);
			}
			
			// Inventory item structs
			ushort totalItemStructs = (ushort)itemStructs.Count;
			writer.Put(totalItemStructs);
			foreach (InventoryItemStruct itemStruct in itemStructs)
			{
				itemStruct.AddBytesToWriter(writer);
			}

			// Creature "placeholder" positions
			byte totalCreaturePositions = (byte)creaturePositions.Count;
			// creaturePositions must hold at most 255 entries, because the count is cast to a byte
			// while every entry is still written.
			writer.Put(totalCreaturePositions);
			foreach (NetworkCreaturePositionStruct navAgentStruct in creaturePositions)
			{
				navAgentStruct.AddBytesToWriter(writer);
			}
			
			// Gib structs
			byte totalImportantGibs = 0;
			// Only gibs flagged isImportant are sent. The first pass counts them so the byte count
			// can go ahead of the entries, and the second pass writes them. For example, five gibs
			// with two important write a count of 2 and then those two, so the receiver's
			// gibStructs holds only two.
			foreach (GibStruct gibStruct in gibStructs)
			{
				if (gibStruct.isImportant == true)
				{
					totalImportantGibs++;
				}
			}
			writer.Put(totalImportantGibs);
			if (totalImportantGibs > 0)
			{
				foreach (GibStruct gibStruct in gibStructs)
				{
					if (gibStruct.isImportant == true)
					{
						gibStruct.AddBytesToWriter(writer);
					}
				}
			}
			
			// Kitten shelf changes
			byte totalKittenShelfStructChanges = (byte)kittenShelfStructChanges.Count;
			writer.Put(totalKittenShelfStructChanges);
			foreach (KittenShelfStruct itemStruct in kittenShelfStructChanges)
			{
				itemStruct.AddBytesToWriter(writer);
			}
		}
	}
}
