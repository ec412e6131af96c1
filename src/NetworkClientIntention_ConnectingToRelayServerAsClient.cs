/*
 * Describes joining an existing game through the relay server: the handshake also carries the
 * game's existing NetID and a session ID. Both the NetID and the alert text read Network's
 * PendingServerStruct_Final, so SetPendingServerStruct must have been called first or these
 * getters throw on null.
 */
using System.Text;

namespace Tallowmere2
{
    public class NetworkClientIntention_ConnectingToRelayServerAsClient : NetworkClientIntention
    {
        public override string AlertBoxTitle_Connecting
        {
            get { return GetString("Network_JoiningGame"); }
        }
        public override string AlertBoxMessage_Connecting
        {
            get
            {
                // Three dots are appended to the localised text first, then the "[name]"
                // placeholder is replaced with the pending server's name.
                string msg = new StringBuilder(GetString("Network_ConnectingToGameX")).AddThreeDots().Replace("[name]", network.PendingServerStruct_Final.ServerName).ToString();
                return msg;
            }
        }
        public override bool ShouldSendExistingGameNetIDForHandshake
        {
            get { return true; }
        }
        public override bool ShouldSendSessionID
        {
            get { return true; }
        }
        public override NetID ExistingGameNetID
        {
            get { return network.PendingServerStruct_Final.ExistingGameNetID; }
        }
    }
}
