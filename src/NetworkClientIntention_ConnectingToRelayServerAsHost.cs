/*
 * Describes hosting a new game through the relay server: the handshake carries the game name typed
 * into Network's game-name text field, but not an existing game NetID or a session ID.
 */
using System.Text;

namespace Tallowmere2
{
    public class NetworkClientIntention_ConnectingToRelayServerAsHost : NetworkClientIntention
    {
        public override string AlertBoxTitle_Connecting
        {
            get { return GetString("Play_OnlineCoop"); }
        }
        public override string AlertBoxMessage_Connecting
        {
            get
            {
                // The alert text reads the pending server's name, so SetPendingServerStruct must
                // have been called before this getter.
                string msg = new StringBuilder(GetString("Network_ConnectingToServerX")).AddThreeDots().Replace("[name]", network.PendingServerStruct_Final.ServerName).ToString();
                return msg;
            }
        }
        public override bool ShouldSendGameName
        {
            get { return true; }
        }
        public override string GameName
        {
            get { return network.customString_gameName.theString; }
        }
    }
}
