/*
 * Serialises which way a creature faces: its NetID followed by the direction, read back in the
 * same order.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public struct NetworkCreatureDirectionStruct : INetworkMessageStruct
    {
        public NetID creatureNetID;
        public Direction direction;


        public NetworkCreatureDirectionStruct(NetID newCreatureNetID, Direction newDirection)
        {
            creatureNetID = newCreatureNetID;
            direction = newDirection;
        }
        public NetworkCreatureDirectionStruct(NetDataReader reader)
        {
            creatureNetID = new NetID(reader);
            // Direction travels as a single byte, so only its values from 0 to 255 round-trip.
            direction = (Direction)reader.GetByte();
        }


        public void AddBytesToWriter(NetDataWriter writer)
        {
            creatureNetID.AddBytesToWriter(writer);
            writer.Put((byte)direction);
        }
    }
}
