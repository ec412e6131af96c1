/*
 * Serialises a creature's input action state in three bytes: the creature ID as a raw ushort and
 * the state as one byte.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public struct NetworkCreatureInputActionStateStruct : INetworkMessageStruct
    {
        /// <summary>
        /// This struct stores a plain ushort here, unlike its sibling structs, which use NetID and
        /// its own serialiser.
        /// </summary>
        public ushort creatureNetID;
        public InputActionState inputActionState;


        //Constructor
        public NetworkCreatureInputActionStateStruct(ushort newCreatureNetID, InputActionState newInputActionState)
        {
            creatureNetID = newCreatureNetID;
            inputActionState = newInputActionState;
        }
        public NetworkCreatureInputActionStateStruct(NetDataReader reader)
        {
            creatureNetID = reader.GetUShort();
            inputActionState = (InputActionState)reader.GetByte();
        }


        //Add Bytes To Writer
        public void AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(creatureNetID);
            writer.Put((byte)inputActionState);
        }
    }
}
