/*
 * Runs a LiteNetLib server as a Unity component and receives its events as an INetEventListener,
 * with NetworkPeer's OnNetworkReceive serving as the receive callback. StartServer moves the state
 * from Null to Starting and arms a 0.75 s timer. Update then starts the NetManager on the game
 * port and, once running, polls events every frame, which is where the connection callbacks fire.
 * Connected peers are tracked by LiteNetLib peer Id, with a second dictionary for peers marked
 * allowed. A single shared NetDataWriter is reset and reused for outgoing data.
 */
using System.Collections.Generic;
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
	public class NetworkServer : NetworkPeer, INetEventListener {
		[Header( "Network Server" )]
		public LanguageString languageString_internalName;
		protected NetManager liteNetServer;
		/// <summary>
		/// GetAndResetWriter, DisconnectClient and SendWriterToLiteNetPeer all share this writer,
		/// so each outgoing message must be written and sent before the next reset.
		/// </summary>
		public NetDataWriter writer = new NetDataWriter();
		public NetIDDatabase netIDDatabase = new NetIDDatabase();
		public Timer timer = new Timer();
		
		/// <summary>
		/// The first dictionary holds every connected peer by Id and is filled in OnPeerConnected.
		/// The second holds the peers passed to AddPeerToAllowedPeers, and
		/// TotalConnectedAllowedClients counts it. OnPeerDisconnected removes a peer from both.
		/// </summary>
		[Header( "Assigned @ Runtime - Feb 2018" )]
		public Dictionary<long,NetworkClientStruct> dictionary_liteNetPeerIDs_networkClientStructs = new Dictionary<long, NetworkClientStruct>();
		public Dictionary<long,NetworkClientStruct> dictionary_allowedLiteNetPeerIDs_networkClientStructs = new Dictionary<long, NetworkClientStruct>();

		/// <summary>
		/// Copies a connected peer's client struct into the allowed set, ignoring peers with no
		/// connected entry. It must not run twice for the same peer, because Dictionary.Add throws
		/// on a repeated key.
		/// </summary>
		public void AddPeerToAllowedPeers( NetPeer netPeer ) {
			Dictionary<long, NetworkClientStruct> networkClientStructsDictionary = dictionary_liteNetPeerIDs_networkClientStructs;
			long id = netPeer.Id;
			if ( networkClientStructsDictionary.ContainsKey( id ) ) {
				NetworkClientStruct networkClientStruct = networkClientStructsDictionary[ id ];
				dictionary_allowedLiteNetPeerIDs_networkClientStructs.Add( id, networkClientStruct );
			}
		}
		
		[Header( "Assigned @ Runtime" )]
		[SerializeField] private string serverName;
		
		public int maxClients;
		public NetworkServerState state;

		/// <summary>
		/// Takes the last struct off the shared pool, so removal costs nothing to shift. A new
		/// struct is allocated only when the pool is empty.
		/// </summary>
		private NetworkClientStruct CreateNewNetworkClientStruct() {
			List<NetworkClientStruct> availableNetworkClientStructs = network.availableNetworkClientStructs;
			int count = availableNetworkClientStructs.Count;
			if ( count > 0 ) {
				int lastIndex = count - 1;
				NetworkClientStruct networkClientStruct = availableNetworkClientStructs[ lastIndex ];
				availableNetworkClientStructs.RemoveAt( lastIndex );
				return networkClientStruct;
			} else {
				return new NetworkClientStruct();
			}
		}

		/// <summary>
		/// Resets the shared writer and sends the reason as a single byte of disconnect data, so
		/// anything already in the writer is discarded.
		/// </summary>
		public void DisconnectClient( NetPeer netPeerToDisconnect, DisconnectReason reason ) {
			NetDataWriter disconnectWriter = GetAndResetWriter();
			disconnectWriter.Put( ( byte ) reason );
			liteNetServer.DisconnectPeer( netPeerToDisconnect, disconnectWriter );
		}

		public virtual string ServerName { get { return serverName; } }

		/// <summary>
		/// Clears any unsent content. Callers fill the writer after this call and then send it with
		/// SendWriterToLiteNetPeer.
		/// </summary>
		public NetDataWriter GetAndResetWriter() {
			writer.Reset();
			return writer;
		}

		/// <summary>
		/// Sends whatever the shared writer holds now without resetting it, so it must already have
		/// been reset and filled for this message.
		/// </summary>
		public void SendWriterToLiteNetPeer( NetPeer liteNetPeer, DeliveryMethod options ) {
			liteNetPeer.Send( writer, options );
		}

		public bool IsRunningOnThisDevice { get { return state == NetworkServerState.RunningOnThisDevice; } }
		
		public int TotalConnectedAllowedClients { get { return dictionary_allowedLiteNetPeerIDs_networkClientStructs.Count; } }

		/// <summary>
		/// Only acts from the Null state, and the socket start itself is deferred to Update until
		/// the 0.75 s timer ends. Setting enabled to true is what lets Unity call Update.
		/// </summary>
		public void StartServer( int newMaxClients ) {
			if ( state == NetworkServerState.Null ) {
				maxClients = newMaxClients;
				state = NetworkServerState.Starting;
				enabled = true;
			
				db.gameState_network_startingServer.AddToStack();
				if ( UsesGUI ) {
					Debug.LogError( "TODO: Show alert?" );
				}
				timer.SetNewDuration( 0.75f );
			} else {
				Debug.LogError( "ERROR: Can't start NetworkServer " + name + " becase its state is not null." );
			}
		}
		
		protected virtual bool DiscoveryShouldBeEnabled { get { return false; } }
		protected virtual bool UsesGUI { get { return true; } }

		/// <summary>
		/// The port is stored as text in the network's custom port string, so the setter writes the
		/// number as a string.
		/// </summary>
		public virtual int GamePort {
			get { return network.customString_port.Int; }
			set { network.customString_port.theString = value.ToString(); }
		}

		protected virtual string DefaultCharacterName {
			get { return "<NetworkServer.DefaultCharacterName>"; }
		}
		
		protected virtual string ConnectionKey { get { return network.GenericConnectionKey; } }
		
		protected virtual void OnServerStarted() {}

		private void Update() {
			switch ( state ) {
				case NetworkServerState.Starting:
					// The Starting state waits each frame for the timer, then builds the
					// NetManager with this object as its listener.
					if ( timer.IsDone ) {
						
						Debug.Log( "SERVER: " + name + " starting..." );
						liteNetServer = new NetManager( this );
						int port = GamePort;
						liteNetServer.Start( port );

						// Set right after Start; broadcast discovery requests reach
						// OnNetworkReceiveUnconnected only when this is true.
						liteNetServer.BroadcastReceiveEnabled = DiscoveryShouldBeEnabled;
						if ( liteNetServer.IsRunning ) {
							device.OnServerStarted();
							state = NetworkServerState.RunningOnThisDevice;
							Debug.Log( "NETWORK SERVER: " + name + " started. Running on game port " + port + "." );
						
							OnServerStarted();
						
							if ( UsesGUI ) {
								Debug.LogWarning( "MAYBE TODO: Re-enable this creature-creation code?" );
								Debug.LogError( "TODO: Transition to starting room");
							}
						} else {
							// On failure the manager is stopped and dropped and the state returns
							// to Null. StartServer can then be called again, and OnDestroy skips
							// the stop.
							Debug.LogError( "ERROR: NetworkServer " + name + " failed to start." );
							liteNetServer.Stop();
							liteNetServer = null;
							state = NetworkServerState.Null;
						}
					}
					break;
				case NetworkServerState.RunningOnThisDevice:
					// PollEvents delivers queued LiteNetLib events, so the connect, disconnect,
					// receive and request callbacks run here inside Update.
					liteNetServer.PollEvents();
					OnUpdate();
					break;
			}
		}

		protected virtual void OnUpdate() {}

		/// <summary>
		/// Takes a pooled client struct, initialises it for the new peer and records it by peer Id
		/// before the subclass hook runs.
		/// </summary>
		public void OnPeerConnected( NetPeer newLiteNetPeer ) {
			NetworkClientStruct networkClientStruct = CreateNewNetworkClientStruct();
			networkClientStruct.Init( newLiteNetPeer );
			Dictionary<long, NetworkClientStruct> dict = dictionary_liteNetPeerIDs_networkClientStructs;
			dict.Add( newLiteNetPeer.Id, networkClientStruct );
			_OnPeerConnected( newLiteNetPeer );
		}

		protected virtual void _OnPeerConnected( NetPeer newLiteNetPeer ) {
        }
        
		/// <summary>
		/// The subclass hook runs first, while the peer's entries still exist. Afterwards the
		/// struct leaves the connected dictionary and goes back to the pool, and any allowed entry
		/// is removed too.
		/// </summary>
		public void OnPeerDisconnected( NetPeer disconnectedPeer, DisconnectInfo disconnectInfo ) {
			_OnPeerDisconnected( disconnectedPeer, disconnectInfo );

			long connectID = disconnectedPeer.Id;
			Dictionary<long, NetworkClientStruct> dict = dictionary_liteNetPeerIDs_networkClientStructs;
			if ( dict.ContainsKey( connectID ) ) {
				NetworkClientStruct clientStruct = dict[connectID];

				dict.Remove( connectID );
				clientStruct.ReturnToPool();
			}

			dict = dictionary_allowedLiteNetPeerIDs_networkClientStructs;
			if ( dict.ContainsKey( connectID ) ) {
				dict.Remove( connectID );
			}
		}

		protected virtual void _OnPeerDisconnected( NetPeer disconnectedPeer, DisconnectInfo disconnectInfo ) {}

		public void OnNetworkReceiveUnconnected( System.Net.IPEndPoint remoteEndPoint, NetPacketReader reader, UnconnectedMessageType messageType ) {
			// Only broadcast-type unconnected messages get the one-byte reply; other unconnected
			// messages are ignored.
			if ( messageType == UnconnectedMessageType.Broadcast ) {
				Debug.Log( "NETWORK SERVER: Received discovery request. Send discovery response" );
				liteNetServer.SendUnconnectedMessage( new byte[]{ 1 }, remoteEndPoint );
			}
		}

		public void OnNetworkError( System.Net.IPEndPoint endPoint, System.Net.Sockets.SocketError socketErrorCode ) {
			Debug.LogError( New.StringBuilder( "NETWORK SERVER ERROR: " ).Add( socketErrorCode ) );
		}

		public void OnNetworkLatencyUpdate( NetPeer peerWithNewPing, int latency ) {}

		/// <summary>
		/// Admits a client only while under maxClients and only with this server's connection key.
		/// </summary>
		public void OnConnectionRequest( ConnectionRequest request ) {
			// With maxClients at 4, a fifth request arriving while 4 peers are connected is
			// rejected. Under the cap, AcceptIfKey accepts only a request whose key matches.
			if ( liteNetServer.ConnectedPeersCount < maxClients ) { request.AcceptIfKey( ConnectionKey ); } else { request.Reject(); }
		}

		private void OnDestroy() {
			// The null check covers a server that never started or failed to start, so the device
			// is told of a stop only after a real start attempt.
			if ( liteNetServer != null ) {
				liteNetServer.Stop();
				device.OnServerStopped();
			}
		}
	}
}
