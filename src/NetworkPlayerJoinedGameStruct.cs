/*
 * Carries a joining player's struct, their creature's struct and that creature's inventory items
 * as one message payload. One constructor gathers the items from the creature's inventory. The
 * reader constructor reads the fields back in the order AddBytesToWriter writes them: player,
 * creature, a ushort item count, then each item.
 */
using System.Collections.Generic;
using LiteNetLib.Utils;

namespace Tallowmere2 {
	public struct NetworkPlayerJoinedGameStruct : INetworkMessageStruct {
		public PlayerStruct playerStruct;
		public CreatureStruct creatureStruct;
		public List<InventoryItemStruct> itemStructs;
		
		public NetworkPlayerJoinedGameStruct( PlayerStruct _playerStruct, CreatureStruct _creatureStruct ) {
			playerStruct = _playerStruct;
			creatureStruct = _creatureStruct;
			// Items are collected through the creature's own parent database, so the creature
			// struct must already be parented.
			itemStructs = creatureStruct.inventoryStruct.GetAllInventoryItemStructs( creatureStruct.parentNetIDDatabase );
		}

		public NetworkPlayerJoinedGameStruct( NetDataReader reader, GameStruct gameStruct ) {
			playerStruct = new PlayerStruct( reader );
			bool createParentInventoryStructIfItDoesNotExist;
			creatureStruct = new CreatureStruct( reader, gameStruct, out createParentInventoryStructIfItDoesNotExist );

			itemStructs = new List<InventoryItemStruct>();
			// The count prefix tells the reader how many item entries follow; a count of 3 means
			// three NewFromReader calls.
			ushort count = reader.GetUShort();
			for ( ushort i = 0; i < count; i++ ) {
				InventoryItemStruct itemStruct = InventoryItemStruct.NewFromReader( reader );
				itemStructs.Add( itemStruct );
			}
		}

		public void AddBytesToWriter( NetDataWriter writer ) {
			playerStruct.AddBytesToWriter( writer );
			creatureStruct.AddBytesToWriter( writer );
			// The count travels as a ushort, so the list length must stay within 0 to 65535 to
			// survive the round trip.
			writer.Put( ( ushort ) itemStructs.Count );
			foreach ( InventoryItemStruct itemStruct in itemStructs ) {
				itemStruct.AddBytesToWriter( writer );
			}
		}
	}
}
