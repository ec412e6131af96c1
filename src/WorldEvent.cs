/*
 * Records a world event's ID, whether it has happened and a count, and sends it as header-prefixed
 * fields closed by the stop byte. Adding the home room ritual event to a game struct rebuilds the
 * kitten shelf slots as hidden and empty. EnsureHomeRoomDoorIsUp opens each door in room 0 that is
 * not already open and pushes the new state onto that door's scene object.
 */
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public struct WorldEvent : INetworkMessageStruct
    {
        public WorldEventID id;
        public bool hasHappened;
        public ushort amount;

        public WorldEvent(WorldEventID newID, bool alreadyHappened, ushort newAmount)
        {
            id = newID;
            hasHappened = alreadyHappened;
            amount = newAmount;
        }

        public static void EnsureHomeRoomDoorIsUp(GameStruct gameStruct)
        {
            NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
            DungeonRoomStruct roomStruct = netIDDatabase.GetDungeonRoomStructWithRoomNumber(0);
            var homeRoomDoors = netIDDatabase.GetDungeonRoomObjectStructsForRoom(roomStruct.netID, DungeonRoomObjectID.Door);
            // A foreach variable cannot be written if it is a struct, so these door records are
            // classes and the change lands in the database's own objects.
            foreach(DungeonRoomObjectStruct_Door door in homeRoomDoors)
            {
                if(door.doorState != DoorState.Open)
                {
                    door.doorState = DoorState.Open;
                    DungeonRoomObject_Door roomObject = (DungeonRoomObject_Door)door.roomObject;
                    door.ApplyValuesToDungeonRoomObject(roomObject);
                }
            }
        }

        public void OnAddedToGameStruct(GameStruct gameStruct)
        {
            switch(id)
            {
                case WorldEventID.HomeRoomRitual:
                // Slots 0 to 8 are overwritten, so kittenShelfStructs needs at least nine entries;
                // each slot is given its own index.
                for(sbyte i = 0; i < 9; i++)
                {
                    gameStruct.kittenShelfStructs[i] = new KittenShelfStruct(KittenShelfState.Hidden, BlessingID.Null, i);
                }
                break;
            }
        }

        private const byte HeaderByte_WorldEventID = 1;
        private const byte HeaderByte_HasHappened = 2;
        private const byte HeaderByte_Amount = 3;
        public WorldEvent(NetDataReader reader)
        {
            // A struct constructor must set every field; these defaults stand when a header is
            // absent.
            id = WorldEventID.Null;
            hasHappened = false;
            amount = 0;
            while(reader.AvailableBytes > 0)
            {
                byte headerByte = reader.GetByte();
                switch(headerByte)
                {
                    case HeaderByte_WorldEventID: id = (WorldEventID)reader.GetUShort(); break;
                    case HeaderByte_HasHappened: hasHappened = reader.GetBool(); break;
                    case HeaderByte_Amount: amount = reader.GetUShort(); break;

                    case TallowClass.HeaderByte_Stop: return;
                }
            }
        }

        public void AddBytesToWriter(NetDataWriter writer)
        {
            // The ID is written every time, even when Null.
            writer.Put(HeaderByte_WorldEventID);
            writer.Put((ushort)id);
            // A false flag and a zero amount are omitted and read back as the reader's defaults.
            if(hasHappened)
            {
                writer.Put(HeaderByte_HasHappened);
                writer.Put(hasHappened);
            }

            if(amount > 0)
            {
                writer.Put(HeaderByte_Amount);
                writer.Put(amount);
            }

            writer.Put(TallowClass.HeaderByte_Stop);
        }
    }
}
