/*
 * Adds a received creature and its inventory item to this game's NetID database and instantiates
 * the creature. Both structs are parented to that database before they are inserted. The creature
 * is then built with the game's generic seed factory and the current room's AI setting.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2 {
	public class NetworkMessage_SpawnCreature : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.SpawnCreature; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) { // Important that this can be received over and over without consequence
			// The reader constructor takes the GameStruct as well as the reader, so decoding can
			// use this game's state.
			NetworkStruct_CreatureStruct_InventoryItemStruct networkStruct = new NetworkStruct_CreatureStruct_InventoryItemStruct( reader, gameStruct );
			CreatureStruct creatureStruct = networkStruct.creatureStruct;
			InventoryItemStruct itemStruct = networkStruct.itemStruct;
			NetIDDatabase newNetIDDatabase = gameStruct.netIDDatabase;
			creatureStruct.parentNetIDDatabase = newNetIDDatabase;
			itemStruct.parentNetIDDatabase = newNetIDDatabase;
			newNetIDDatabase.InsertCreatureStruct( creatureStruct );
			newNetIDDatabase.InsertInventoryItemStruct( itemStruct );
			
			Creature.InstantiateCreature( 
				creatureStruct, 
				game.seedFactory_generic,
				game.dungeonRoom.allowAI
			);
		}
	}
}
