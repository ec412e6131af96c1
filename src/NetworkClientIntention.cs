/*
 * Base description of why a client is connecting and which handshake fields it sends. By default
 * it gives no alert text, sends NetID.zero as the game NetID, sends the account display name and
 * does not send a game name or session ID; subclasses override only what differs.
 */
namespace Tallowmere2
{
    public class NetworkClientIntention : TallowBehaviour
    {
        public NetworkClientIntentionID id;

        public virtual string AlertBoxTitle_Connecting
        {
            get { return null; }
        }
        public virtual string AlertBoxMessage_Connecting
        {
            get { return null; }
        }
        public virtual bool ShouldSendExistingGameNetIDForHandshake
        {
            get { return false; }
        }
        public virtual NetID ExistingGameNetID
        {
            get { return NetID.zero; }
        }
        public virtual bool ShouldSendAccountDisplayName
        {
            get { return true; }
        }
        public virtual bool ShouldSendGameName
        {
            get { return false; }
        }
        public virtual bool ShouldSendSessionID
        {
            get { return false; }
        }
        /// <summary>
        /// Not virtual, so every intention, including both subclasses, always sends a password.
        /// </summary>
        public bool ShouldSendPassword
        {
            get { return true; }
        }
        public virtual string GameName
        {
            get { return null; }
        }
    }
}
