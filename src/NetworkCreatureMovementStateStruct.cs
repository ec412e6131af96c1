/*
 * Serialises a creature's movement snapshot: its NetID, 2D position and facing direction, read
 * back in the order AddBytesToWriter writes them.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public struct NetworkCreatureMovementStateStruct : INetworkMessageStruct
    {
        public NetID creatureNetID;
        public Vector2 position;
        public Direction direction;


        public NetworkCreatureMovementStateStruct(NetID newCreatureNetID, Vector2 newPosition, Direction newDirection)
        {
            creatureNetID = newCreatureNetID;
            position = newPosition;
            direction = newDirection;
        }
        public NetworkCreatureMovementStateStruct(NetDataReader reader)
        {
            creatureNetID = new NetID(reader);
            // GetVector2 and Put(Vector2) are helpers outside LiteNetLib's own API, and both ends
            // must use the same pair so the position bytes line up.
            position = reader.GetVector2();
            direction = (Direction)reader.GetByte();
        }


        public void AddBytesToWriter(NetDataWriter writer)
        {
            creatureNetID.AddBytesToWriter(writer);
            writer.Put(position);
            writer.Put((byte)direction);
        }
    }
}
