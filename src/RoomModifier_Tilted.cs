/*
 * A room modifier that rolls a random tilt angle once and stores it in the room's custom data
 * under its ID. It then rotates the room by that angle and reports the angle on request, and both
 * uses read the same stored value.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_Tilted : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.Tilted;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_Tilted");
            }
        }

        public override RoomModifierCustomData RollCustomData(SeedFactory sf)
        {
            // The angle's size is drawn between 5 and 20, and the second roll flips its sign when
            // it comes up 0, so 12 may become -12 and rooms can lean either way.
            float value = sf.GetRandomFloat(5, 20);
            if (sf.GetRandomInt(0, 2) == 0)
            {
                value *= -1f;
            }

            return new RoomModifierCustomData(ID, value);
        }

        public override void ApplyChangesToDungeonRoom(DungeonRoomStruct roomStruct)
        {
            // This expects custom data for this ID to have been rolled and stored on the room
            // beforehand. Quaternion.Euler takes degrees and turns the room about its z axis.
            RoomModifierCustomData mod = roomStruct.GetRoomModifierCustomData(ID);
            game.dungeonRoom.transform.localRotation = Quaternion.Euler(0, 0, mod.Float);
        }

        public override float GetTiltedAngle(DungeonRoomStruct roomStruct)
        {
            return roomStruct.GetRoomModifierCustomData(ID).Float;
        }
    }
}
