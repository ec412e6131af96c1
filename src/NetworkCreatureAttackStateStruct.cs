/*
 * Carries a creature's attack input state with an optional seed. The seed is on the wire only when
 * the state is Down, so the reader and the writer test the same condition to stay aligned.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public struct NetworkCreatureAttackStateStruct : INetworkMessageStruct
    {
        //Personal
        public NetID creatureNetID;
        public InputActionState inputActionState;
        public ushort seed;


        //Constructor
        public NetworkCreatureAttackStateStruct(NetID newCreatureNetID, InputActionState newInputActionState, ushort newSeed)
        {
            creatureNetID = newCreatureNetID;
            inputActionState = newInputActionState;
            seed = newSeed;
        }
        public NetworkCreatureAttackStateStruct(NetDataReader reader)
        {
            creatureNetID = new NetID(reader);
            inputActionState = (InputActionState)reader.GetByte();
            
            // Example: a Down state writes the NetID, one state byte and a two-byte seed; any
            // other state omits the seed, and this reader then sets it to 0 without consuming
            // those two bytes.
            if(inputActionState == InputActionState.Down)
            {
                seed = reader.GetUShort();
            }
            else
            {
                seed = 0;
            }
        }


        //Add Bytes To Writer
        public void AddBytesToWriter(NetDataWriter writer)
        {
            creatureNetID.AddBytesToWriter(writer);
            writer.Put((byte)inputActionState);

            if(inputActionState == InputActionState.Down)
            {
                writer.Put(seed);
            }
        }
    }
}
