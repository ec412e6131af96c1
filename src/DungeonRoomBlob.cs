/*
 * Describes one dungeon room and converts it to and from a tagged byte stream. The room is
 * identified either by a runtime network ID or, before that ID exists, by its room profile and
 * room number, with an optional linked corridor ID. AddBytesToWriter writes a header byte before
 * each field it sends and ends with 255. The reader constructor loops over header bytes and fills
 * fields until it meets that terminator or the buffer ends. Fields that were not sent keep the
 * reader's defaults: zero IDs, a null profile and room number -1.
 */
using LiteNetLib.Utils;
using Tallowmere2;
using UnityEngine;

namespace Tallowmere2 {

    [System.Serializable]
    public struct DungeonRoomBlob {

        [Header("DungeonRoomBlob - Assigned @ Runtime")]
        public NetID dungeonRoomNetID;

        public DungeonRoomProfile roomProfile;
        public short roomNumber;
        public NetID connectedCorridorNetID;

        /// <summary>
        /// True once a nonzero room net ID is set. Zero means unassigned here and in
        /// AddBytesToWriter alike.
        /// </summary>
        public bool ConnectedRoomStructHasBeenCreated {
            get {
                return dungeonRoomNetID.ushortValue > 0;
            }
        }


        public DungeonRoomBlob (NetID newRoomNetID, DungeonRoomProfile newRoomProfile, short newRoomNumber, NetID newConnectedCorridorNetID) {
            dungeonRoomNetID = newRoomNetID;
            roomProfile = newRoomProfile;
            roomNumber = newRoomNumber;
            connectedCorridorNetID = newConnectedCorridorNetID;

            // With a zero net ID the profile is what identifies the room, and AddBytesToWriter
            // then reads roomProfile.roomID. This case is only logged; construction still
            // completes.
            if (dungeonRoomNetID.ushortValue == 0 && roomProfile == null) {
                Debug.LogError("ERROR: roomProfile can't be null if dungeonRoomNetID is zero");
            }
        }

        #region Constructor for NetDataReader Deserialization
        /// <summary>
        /// Tag values written before each field on the wire. The reader and the writer must use the
        /// same values, and 255 marks the end of the message.
        /// </summary>
        const byte HeaderByte_RoomNetID = 1;
        const byte HeaderByte_RoomProfileID = 2;
        const byte HeaderByte_RoomNumber = 3;
        const byte HeaderByte_ConnectedCorridorNetID = 4;
        const byte HeaderByte_MsgPackEnd = 255;

        public DungeonRoomBlob (NetDataReader reader) {
            // Defaults for fields absent from the stream. A room number of -1 shows that no room
            // number was sent.
            dungeonRoomNetID = NetID.zero;
            roomProfile = null;
            roomNumber = -1;
            connectedCorridorNetID = NetID.zero;

            // Fields may arrive in any order. A header byte that matches no case consumes no
            // payload, so the byte after it is read as the next header.
            while (reader.AvailableBytes > 0) {
                byte dataTypeHeader = reader.GetByte();
                switch (dataTypeHeader) {
                    case HeaderByte_RoomNetID:
                        dungeonRoomNetID = new NetID(reader);
                        break;
                    case HeaderByte_RoomProfileID:
                        // The profile travels as its numeric room ID. On arrival that ID is looked
                        // up in the global database, so the struct ends up holding the receiver's
                        // own profile entry.
                        DungeonRoomID roomID = (DungeonRoomID) reader.GetUShort();
                        roomProfile = Database.Global.GetDungeonRoomProfileByRoomID(roomID);
                        break;
                    case HeaderByte_RoomNumber:
                        roomNumber = reader.GetShort();
                        break;
                    case HeaderByte_ConnectedCorridorNetID:
                        connectedCorridorNetID = new NetID(reader);
                        break;
                    case HeaderByte_MsgPackEnd:
                        return;
                }
            }

        }
        #endregion

        #region AddBytesToWriter
        public void AddBytesToWriter (NetDataWriter writer) {

            // Only one identity is written: the profile ID plus the room number while the net ID
            // is zero, otherwise the net ID alone. For example, net ID 0 with room number 3 writes
            // 2, the ushort profile ID, 3, the short 3, then 255.
            if (dungeonRoomNetID.ushortValue == 0) {
                // Then it's unassigned, and this struct should contain the ID and room # values for the room profile.
                writer.Put(HeaderByte_RoomProfileID); writer.Put((ushort) roomProfile.roomID);
                writer.Put(HeaderByte_RoomNumber); writer.Put(roomNumber);

            } else {
                // DungeonRoomNetID is assigned, need to attach it.
                writer.Put(HeaderByte_RoomNetID); dungeonRoomNetID.AddBytesToWriter(writer);
            }

            // The corridor link is optional and is left out when its ID is zero. The reader then
            // keeps NetID.zero for it.
            if (connectedCorridorNetID.ushortValue > 0) {
                writer.Put(HeaderByte_ConnectedCorridorNetID); connectedCorridorNetID.AddBytesToWriter(writer);
            }

            // The terminator lets the reader stop before any bytes that follow this blob in the
            // same buffer.
            writer.Put(HeaderByte_MsgPackEnd);
        }
        #endregion
    }
}
