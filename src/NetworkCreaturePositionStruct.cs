/*
 * Serialises a creature's NetID and 2D position, read back in the same order AddBytesToWriter
 * writes them.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public struct NetworkCreaturePositionStruct : INetworkMessageStruct
    {
        public NetID creatureNetID;
        public Vector2 position;


        public NetworkCreaturePositionStruct(NetID newCreatureNetID, Vector2 newPosition)
        {
            creatureNetID = newCreatureNetID;
            position = newPosition;
        }
        public NetworkCreaturePositionStruct(NetDataReader reader)
        {
            creatureNetID = new NetID(reader);
            position = reader.GetVector2();
        }


        public void AddBytesToWriter(NetDataWriter writer)
        {
            creatureNetID.AddBytesToWriter(writer);
            writer.Put(position);
        }
    }
}
