/*
 * Network form of a placed decal: its DecalID, world position, Z rotation, X scale and, when set,
 * the net ID of its parent dungeon room object. A DecalStruct is built from a live decal, from a
 * position plus a room tilt, or from a NetDataReader. The byte layout is a ushort ID followed by
 * tagged fields, each a header byte then its value, closed by HeaderByte_End. The reader accepts
 * the fields in any order and leaves absent ones at their defaults.
 */
using System.Text;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public class DecalStruct : TallowClass
    {
        private const byte HeaderByte_Position = 2;
        private const byte HeaderByte_ZRotation = 3;
        private const byte HeaderByte_XScale = 4;
        private const byte HeaderByte_ParentDungeonRoomObjectNetID = 5;
        private const byte HeaderByte_End = 255;

        [Header("Decal Struct")]
        public DecalID id;
        public Vector2 position;
        public float zRotation;
        public float xScale;
        public NetID parentDungeonRoomObjectNetID;



        public DecalStruct(Decal decal)
        {
            id = decal.id;

            Transform decalTransform = decal.transform;
            position = decalTransform.position;
            zRotation = decalTransform.localEulerAngles.z;
            xScale = decalTransform.localScale.x;
            if (decal.parentDungeonRoomObject)
                parentDungeonRoomObjectNetID = decal.parentDungeonRoomObject.objectStruct.netID;
        }

        public DecalStruct(DecalID newDecalID, Vector2 worldPosition, float tiltedRoomAngle)
        {
            id = newDecalID;
            // A zero tilt keeps the world position as given. Any other angle maps the position
            // through the room's tilt, and the same angle becomes the decal's rotation.
            position = (tiltedRoomAngle == 0f) ? worldPosition : game.dungeonRoom.GetWorldPositionWithTiltApplied(worldPosition, tiltedRoomAngle);
            xScale = 1;
            zRotation = tiltedRoomAngle;
        }

        public DecalStruct(NetDataReader reader)
        {
            id = (DecalID)reader.GetUShort();
            // Stops at HeaderByte_End, so any data after this struct in the same reader stays
            // unread. Header 0 is skipped. An unknown header logs an error and stops reading,
            // because the length of its value cannot be known.
            while (reader.AvailableBytes > 0)
            {
                byte headerByte = reader.GetByte();
                switch (headerByte)
                {
                    case 0: break;
                    case HeaderByte_Position: position = reader.GetVector2(); break;
                    case HeaderByte_ZRotation: zRotation = reader.GetFloat(); break;
                    case HeaderByte_XScale: xScale = reader.GetFloat(); break;
                    case HeaderByte_ParentDungeonRoomObjectNetID: parentDungeonRoomObjectNetID = new NetID(reader); break;
                    case HeaderByte_End: return;
                    default: Debug.LogError("ERROR: DecalStruct does not have case for headerByte " + headerByte); return;
                }
            }
        }

        public void AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put((ushort)id);
            
            writer.Put(HeaderByte_Position);
            writer.Put(position);

            writer.Put(HeaderByte_ZRotation);
            writer.Put(zRotation);

            writer.Put(HeaderByte_XScale);
            writer.Put(xScale);

            // The parent field is written only when its ushort value is non-zero. For decals
            // without a parent object, the reader then leaves that field unset.
            if (parentDungeonRoomObjectNetID.ushortValue != 0)
            {
                writer.Put(HeaderByte_ParentDungeonRoomObjectNetID);
                parentDungeonRoomObjectNetID.AddBytesToWriter(writer);
            }

            writer.Put(HeaderByte_End);
        }

        public override string ToString()
        {
            return New.StringBuilder(id).Add(" ").Add(position).ToString();
        }
    }
}
