/*
 * Two message payloads: a one-byte confirmation code, and the acceptance sent to a joining player
 * with their new NetID, the game state and a session ID. Each reader constructor reads fields in
 * the same order its AddBytesToWriter writes them.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public struct NetworkConfirmationStruct : INetworkMessageStruct
    {
        //Descriptors
        public NetworkConfirmationID confirmationID;


        //Constructors
        public NetworkConfirmationStruct(NetworkConfirmationID newConfirmationID)
        {
            confirmationID = newConfirmationID;
        }
        public NetworkConfirmationStruct(NetDataReader reader)
        {
            // Sent as one byte, so only confirmation ID values from 0 to 255 survive the round
            // trip.
            confirmationID = (NetworkConfirmationID)reader.GetByte();
        }


        //AddBytesToWriter
        public void AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put((byte)confirmationID);
        }
    }

    public struct NetworkConfirmation_OkayToJoinGame : INetworkMessageStruct
    {
        public NetID newPlayerNetID;
        public GameStruct gameStruct;
        public int sessionID;


        public NetworkConfirmation_OkayToJoinGame(NetID _newPlayerNetID, GameStruct _gameStruct, int newSessionID)
        {
            newPlayerNetID = _newPlayerNetID;
            gameStruct = _gameStruct;
            sessionID = newSessionID;
        }
        /// <summary>
        /// The session ID is read as a four-byte int after everything GameStruct's reader consumes,
        /// so both ends must agree on GameStruct's byte layout or the ID is misread.
        /// </summary>
        public NetworkConfirmation_OkayToJoinGame(NetDataReader reader)
        {
            newPlayerNetID = new NetID(reader);
            gameStruct = new GameStruct(reader);
            sessionID = reader.GetInt();
        }


        //AddBytesToWriter
        public void AddBytesToWriter(NetDataWriter writer)
        {
            newPlayerNetID.AddBytesToWriter(writer);
            gameStruct.AddBytesToWriter(writer);
            writer.Put(sessionID);
        }
    }
}
