using System.Collections.Generic;
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Tallowmere2
{
	/// <summary>
	/// Maps each connected peer to its GameStruct.
	/// </summary>
	public class RelayServer : GameServer
	{
		// Dictionary of gameStructs
		public Dictionary<NetPeer, GameStruct> netPeers_gameStructs = new Dictionary<NetPeer, GameStruct>();

		public override bool IsRelayServer => true;
		public override RelayServer ThisRelayServer => this;
		// Clients reach relay servers with the relay key (RelayServerStruct, GameHeartbeat).
		protected override string ConnectionKey => network.RelayServerConnectionKey;
	}
}
