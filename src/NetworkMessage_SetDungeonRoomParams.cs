/*
 * Stores received dungeon room parameters in the game's room-number dictionary, so a later packet
 * for the same room replaces the stored entry instead of adding a second one.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2 {
	public class NetworkMessage_SetDungeonRoomParams : NetworkMessage {
		// ================================ OVERRIDES ================================
		public override NetworkMessageID ID { get { return NetworkMessageID.SetDungeonRoomParams; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			DungeonRoomParams dungeonRoomParams = new DungeonRoomParams( reader );

			Dictionary<ushort,DungeonRoomParams> roomNumberParams = gameStruct.dict_roomNumbers_roomParams;
			ushort roomNumber = dungeonRoomParams.roomNumber;
			// ContainsKey guards Add, which throws on a repeated key. For example, two packets for
			// room 7 leave only the second one stored.
			if ( !roomNumberParams.ContainsKey( roomNumber ) ) {
				roomNumberParams.Add( roomNumber, dungeonRoomParams );
			} else {
				roomNumberParams[ roomNumber ] = dungeonRoomParams;
			}
		}
	}
}
