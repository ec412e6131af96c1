/*
 * Serialises a creature for spawning, with an optional owning network player. The creature data
 * comes first, then a bool, and the player's NetID follows only when that bool is true.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public struct NetworkCreatureStruct : INetworkMessageStruct
    {
        //Personal
        public CreatureStruct creatureStruct;
        public bool isForNetworkPlayer;
        public NetID networkPlayerNetID;


        //Constructors
        public NetworkCreatureStruct(CreatureStruct newCreatureStruct, bool newIsForNetworkPlayer, NetID newNetworkPlayerNetID)
        {
            creatureStruct = newCreatureStruct;
            isForNetworkPlayer = newIsForNetworkPlayer;
            networkPlayerNetID = newNetworkPlayerNetID;
        }
        /// <summary>
        /// The creature data cannot be decoded alone: the current GameStruct must be passed through
        /// to CreatureStruct's reader.
        /// </summary>
        public NetworkCreatureStruct(NetDataReader reader, GameStruct gameStruct)
        {
            bool creatureStructOutFlag;
            creatureStruct = new CreatureStruct(reader, gameStruct, out creatureStructOutFlag);
            
            isForNetworkPlayer = reader.GetBool();
            // When the flag is false no NetID is on the wire, so NetID.zero is stored instead of
            // reading more bytes.
            if (isForNetworkPlayer == true)
            {
                networkPlayerNetID = new NetID(reader);
            }
            else
            {
                networkPlayerNetID = NetID.zero;
            }
        }


        //Add Bytes To Writer
        public void AddBytesToWriter(NetDataWriter writer)
        {
            creatureStruct.AddBytesToWriter(writer);
            writer.Put(isForNetworkPlayer);

            if(isForNetworkPlayer == true)
            {
                networkPlayerNetID.AddBytesToWriter(writer);
            }
        }
    }
}
