/*
 * Holds the data for an east or west corridor in a dungeon room and starts the move into the
 * neighbouring room. The corridor's direction comes only from its id, and ConnectedRoomNumber and
 * OppositeObjectID are both derived from that id. MakePlayersEnterCorridor pushes each player
 * creature in the corridor's direction for the transitioner's timerDuration, then hands the
 * destination room to the dungeon room transitioner. Its extended network data is just a 255 end
 * marker, and the reader skips forward to it.
 */
using System;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    [Serializable]
    public class CorridorStruct : DungeonRoomObjectStruct
    {
        public CorridorStruct(NetDataReader reader)
        {
            _ImportDataFromReader(reader);
        }

        public CorridorStruct(DungeonRoomObjectID newID, Vector2 newSpawnVector)
        {
            id = newID;
            spawnVector = newSpawnVector;
        }

        public override CorridorStruct ThisCorridorStruct
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Forced movement lasts the same timerDuration the transitioner fades with, so players
        /// keep walking while the screen goes black. Players whose PlayerStruct has no
        /// CreatureStruct are left alone.
        /// </summary>
        public void MakePlayersEnterCorridor()
        {
            bool headsEast = HeadsEast;

            GameStruct gameStruct = game.currentGameStruct;

            foreach (var kvp in gameStruct.netIDDatabase.playerStructs)
            {
                CreatureStruct creatureStruct = kvp.Value.CreatureStruct;

                if (creatureStruct != null)
                {
                    CreatureState.AffectCreature(headsEast ? db.creatureState_forceMovementEast : db.creatureState_forceMovementWest, creatureStruct.creature, game.dungeonRoomTransitioner.timerDuration);
                }
            }

            // An autosave is requested only when offline, heading east, with autosave on, and only
            // if the next room has not been created yet. For example, from room 7 the check is for
            // room 8, so walking east into a room that already exists does not save.
            bool saveGameWhenDone = false;

            if (device.IsOffline &&
                headsEast &&
                game.option_autoSave.IsEnabled
            )
            {
                ushort destinationRoomNumber = (ushort)(gameStruct.CurrentDungeonRoomStruct.roomNumber + 1);

                if (!parentNetIDDatabase.ContainsRoomStructWithRoomNumber(destinationRoomNumber))
                {
                    saveGameWhenDone = true;
                }
            }

            // Passes true so player creatures are repositioned at the new room's spawn point,
            // along with the save decision, which the transitioner acts on after the room loads.
            game.dungeonRoomTransitioner.BeginTransitioningToRoom(netID, ConnectedRoomNumber, LoadingSpeed.Regular, true, saveGameWhenDone);
        }

        protected override void _ApplyValuesToDungeonRoomObject(DungeonRoomObject roomObject)
        {
            (roomObject as DungeonRoomObject_Corridor).corridorStruct = this;
        }

        public bool HeadsEast
        {
            get
            {
                return (id == DungeonRoomObjectID.CorridorEast);
            }
        }

        public bool HeadsWest
        {
            get
            {
                return (id == DungeonRoomObjectID.CorridorWest);
            }
        }

        /// <summary>
        /// Example: in room 4 a west corridor leads to 3 and an east one to 5. Any other id logs an
        /// error and yields the current room number.
        /// </summary>
        public ushort ConnectedRoomNumber
        {
            get
            {
                ushort result = ParentDungeonRoomStruct.RoomNumber;

                if (id == DungeonRoomObjectID.CorridorWest)
                {
                    result--;
                }
                else
                if (id == DungeonRoomObjectID.CorridorEast)
                {
                    result++;
                }
                else
                {
                    Debug.LogError("ERROR: CorridorStruct.ConnectedRoomNumber >> CorridorStruct is neither east nor west");
                }

                return result;
            }
        }

        public override DungeonRoomObjectID OppositeObjectID
        {
            get
            {
                if (id == DungeonRoomObjectID.CorridorWest)
                {
                    return DungeonRoomObjectID.CorridorEast;
                }
                else if (id == DungeonRoomObjectID.CorridorEast)
                {
                    return DungeonRoomObjectID.CorridorWest;
                }
                else
                {
                    Debug.LogError("ERROR: CorridorStruct.OppoositeObjectID >> No case for DungeonRoomObjectID " + id);
                    return DungeonRoomObjectID.Null;
                }
            }
        }

        protected override bool UsesCustomExtendedData
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Consumes bytes until it reads the 255 end marker written by _AddBytesToWriter or runs
        /// out of data. Any other byte is read and ignored.
        /// </summary>
        protected override void _ImportExtraDataFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte key = reader.GetByte();
                
                if (key == 255)
                {
                    return;
                }
            }
        }

        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put((byte)255);
        }
    }
}
