/*
 * Spawns a pedestal received from the network. The PedestalStruct read from the packet is parented
 * to the game's NetID database and inserted as a dungeon room object. The current dungeon room
 * then instantiates it.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
	public class NetworkMessage_SpawnPedestal : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.SpawnPedestal; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			PedestalStruct pedestalStruct = new PedestalStruct( reader );
			NetIDDatabase newNetIDDatabase = gameStruct.netIDDatabase;
			pedestalStruct.parentNetIDDatabase = newNetIDDatabase;
			newNetIDDatabase.InsertDungeonRoomObjectStruct( pedestalStruct );
			
			// Passed as false, so the room treats this pedestal as not newly discovered.
			bool isNewlyDiscovered = false;
			game.dungeonRoom.InstantiateDungeonRoomObjectFromStruct( pedestalStruct, isNewlyDiscovered );
		}
	}
}
