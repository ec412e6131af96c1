/*
 * Holds either a GameServer or a GameClient as a message recipient. Each constructor sets one
 * field and leaves the other null.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2 {
	public struct NetworkRecipientBlob {
		public GameServer gameServer;
		public GameClient gameClient;

		public NetworkRecipientBlob( GameServer newGameServer ) {
			gameServer = newGameServer;
			gameClient = null;
		}

		public NetworkRecipientBlob( GameClient newGameClient ) {
			gameServer = null;
			gameClient = newGameClient;
		}
	}
}
