/*
 * Serialises a player's NetID and character class for a network message; the reader constructor
 * reads the NetID and then the class as a ushort, the same order AddBytesToWriter writes them.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public struct NetworkCharacterClassStruct : INetworkMessageStruct
    {
        public NetID playerNetID;
        public CharacterClassID characterClassID;


        public NetworkCharacterClassStruct(NetID _playerNetID, CharacterClassID _characterClassID)
        {
            playerNetID = _playerNetID;
            characterClassID = _characterClassID;
        }
        public NetworkCharacterClassStruct(NetDataReader reader)
        {
            playerNetID = new NetID(reader);
            // The class travels as a ushort, so only class ID values from 0 to 65535 survive the
            // round trip.
            characterClassID = (CharacterClassID)reader.GetUShort();
        }

        public void AddBytesToWriter(NetDataWriter writer)
        {
            playerNetID.AddBytesToWriter(writer);
            writer.Put((ushort)characterClassID);
        }
    }
}
