/*
 * Parameters for setting up one dungeon room, sent over the network as a tagged byte stream.
 * AddBytesToWriter always writes the profile ID, writes the other fields only when they differ
 * from their defaults, and ends with 255. The reader constructor sets defaults first, then
 * overwrites each field whose header byte it finds. The profile and the sequence travel as numeric
 * IDs and are looked up in the global database when read.
 */
using LiteNetLib.Utils;
using Tallowmere2;
using UnityEngine;

namespace Tallowmere2 {

	public struct DungeonRoomParams : INetworkMessageStruct {

		[Header("Dungeon Room Params")]
		public ushort roomNumber;
		public DungeonRoomProfile roomProfile;
		public byte totalEnemies;
		public bool isSafeRoom;
		public DungeonRoomSegmentID dungeonRoomSegmentID;
		public DungeonRoomSequence roomSequence;


		public DungeonRoomParams (ushort newRoomNumber, DungeonRoomProfile newRoomProfile, byte newTotalEnemies, bool newIsSafeRoom, DungeonRoomSegmentID newDungeonRoomSegmentID, DungeonRoomSequence newRoomSequence) {
			roomNumber = newRoomNumber;
			roomProfile = newRoomProfile;
			totalEnemies = newTotalEnemies;
			isSafeRoom = newIsSafeRoom;
			dungeonRoomSegmentID = newDungeonRoomSegmentID;
			roomSequence = newRoomSequence;
		}

		#region Constructor for NetDataReader Deserialization
		// Header bytes for NetDataReader messaging.
		const byte HeaderByte_RoomNumber = 1;
		const byte HeaderByte_RoomProfileID = 2;
		const byte HeaderByte_TotalEnemies = 3;
		/// <summary>
		/// AddBytesToWriter never writes this tag. The reader only skips its two-byte payload.
		/// </summary>
		const byte HeaderByte_ItemIDToAward = 4;
		const byte HeaderByte_IsSafeRoom = 5;
		const byte HeaderByte_DungeonRoomSegmentID = 6;
		const byte HeaderByte_RoomSequence = 7;
		const byte HeaderByte_MsgPackEnd = 255;

		public DungeonRoomParams (NetDataReader reader) {
			roomNumber = 0;
			roomProfile = null;
			totalEnemies = 0;
			isSafeRoom = false;
			dungeonRoomSegmentID = DungeonRoomSegmentID.Null;
			roomSequence = null;

			// Header bytes that match no case are skipped without reading a payload. A stream with
			// no 255 simply ends at the end of the buffer.
			while (reader.AvailableBytes > 0) {
				byte dataTypeHeader = reader.GetByte();
				switch (dataTypeHeader) {
					case HeaderByte_RoomNumber:
						roomNumber = reader.GetUShort();
						break;
					case HeaderByte_RoomProfileID:
						DungeonRoomID roomID = (DungeonRoomID) reader.GetUShort();
						roomProfile = Database.Global.GetDungeonRoomProfileByRoomID(roomID);
						break;
					case HeaderByte_TotalEnemies:
						totalEnemies = reader.GetByte();
						break;
					case HeaderByte_ItemIDToAward:
						reader.GetUShort(); // included for backwards compatibility
						break;
					case HeaderByte_IsSafeRoom:
						isSafeRoom = reader.GetBool();
						break;
					case HeaderByte_DungeonRoomSegmentID:
						dungeonRoomSegmentID = (DungeonRoomSegmentID) reader.GetUShort();
						break;
					case HeaderByte_RoomSequence:
						DungeonRoomSequenceID dungeonRoomSequenceID = (DungeonRoomSequenceID) reader.GetUShort();
						roomSequence = Database.Global.database2.GetDungeonRoomSequence(dungeonRoomSequenceID);
						break;
					case HeaderByte_MsgPackEnd:
						return;
				}
			}
		}
		#endregion

		#region AddBytesToWriter
		public void AddBytesToWriter (NetDataWriter writer) {
			// A zero room number is left out, and the reader's default of 0 restores it. For
			// example, room 0 with 5 enemies, not a safe room, no segment and no sequence writes
			// 2, the profile ID, 3, 5, then 255.
			if (roomNumber > 0) {
				writer.Put(HeaderByte_RoomNumber); writer.Put(roomNumber);
			}

			// Always written, so roomProfile must be set before this struct is sent.
			writer.Put(HeaderByte_RoomProfileID); writer.Put((ushort) roomProfile.roomID);

			if (totalEnemies > 0) {
				writer.Put(HeaderByte_TotalEnemies); writer.Put(totalEnemies);
			}

			if (isSafeRoom) {
				writer.Put(HeaderByte_IsSafeRoom); writer.Put(isSafeRoom);
			}

			// A zero segment ID is not sent, so the reader keeps its DungeonRoomSegmentID.Null
			// default.
			if ((ushort) dungeonRoomSegmentID != 0) {
				writer.Put(HeaderByte_DungeonRoomSegmentID); writer.Put((ushort)dungeonRoomSegmentID);
			}

			// The implicit bool test skips a missing sequence, and the reader then keeps null.
			if (roomSequence) {
				writer.Put(HeaderByte_RoomSequence); writer.Put((ushort) roomSequence.id);
			}

			writer.Put(HeaderByte_MsgPackEnd);
		}
		#endregion
	}
}
