/*
 * Serialises a player's NetID and creature body choice; the reader takes the NetID and then the
 * body as a ushort, matching AddBytesToWriter.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public struct NetworkCreatureBodyStruct : INetworkMessageStruct
    {
        public NetID playerNetID;
        public CreatureBodyID creatureBodyID;


        public NetworkCreatureBodyStruct(NetID _playerNetID, CreatureBodyID _creatureBodyID)
        {
            playerNetID = _playerNetID;
            creatureBodyID = _creatureBodyID;
        }
        public NetworkCreatureBodyStruct(NetDataReader reader)
        {
            playerNetID = new NetID(reader);
            // The body travels as a ushort, so only body ID values from 0 to 65535 survive the
            // round trip.
            creatureBodyID = (CreatureBodyID)reader.GetUShort();
        }


        public void AddBytesToWriter(NetDataWriter writer)
        {
            playerNetID.AddBytesToWriter(writer);
            writer.Put((ushort)creatureBodyID);
        }
    }
}
