/*
 * Connects out to one server with LiteNetLib, driven by a state machine in Update. ConnectToServer
 * hands off to a subclass's _ConnectToServer; in the Starting state Update waits on timer, then
 * creates a NetManager and connects using the address, port and key of Network's pending server
 * struct. While Connecting or Connected, every frame polls LiteNetLib, which invokes the
 * INetEventListener callbacks below on this object. Either disconnect path marks the client
 * NotConnected and disables the component, which stops Update.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public class NetworkClient : NetworkPeer, INetEventListener
    {
        //Assigned @ Editor
        protected NetManager liteNetClient;

        //Assigned @ Runtime
        [Header("Assigned @ Runtime")]
        public NetworkClientIntention intention;
        public NetworkClientConnectionState connectionState;
        public NetworkClientLoadingState loadingState;
        /// <summary>
        /// Set only in OnPeerConnected; SendWriterToServer dereferences it, so sending before a
        /// connection throws a NullReferenceException.
        /// </summary>
        public NetPeer serverPeer;
        /// <summary>
        /// One shared buffer: call GetAndResetWriter, write the payload, then SendWriterToServer;
        /// another GetAndResetWriter in between discards what was written.
        /// </summary>
        public NetDataWriter writer = new NetDataWriter();
        /// <summary>
        /// Update stays in the Starting state until this timer reports IsDone.
        /// </summary>
        public Timer timer = new Timer();

        //Functions
        public int Ping
        {
            get
            {
                if(serverPeer != null)
                {
                    return serverPeer.Ping;
                }

                return -1;
            }
        }
        public bool IsConnectingToServer
        {
            get
            {
                return connectionState == NetworkClientConnectionState.Connecting;
            }
        }
        public bool IsConnectedToServer
        {
            get
            {
                return connectionState == NetworkClientConnectionState.Connected;
            }
        }
        public NetDataWriter GetAndResetWriter()
        {
            writer.Reset();
            return writer;
        }
        public void SendWriterToServer(DeliveryMethod options)
        {
            serverPeer.Send(writer, options);
        }
        public void ConnectToServer(NetworkClientIntention newIntention)
        {
            // Keeps Unity running Update, and so polling the connection, while the application is
            // not focused.
            Application.runInBackground = true;
            _ConnectToServer(newIntention);
        }
        /// <summary>
        /// Subclasses must override this; the base version only logs an error and never starts a
        /// connection.
        /// </summary>
        public virtual void _ConnectToServer(NetworkClientIntention newIntention)
        {
            Application.runInBackground = true;

            Debug.LogError("ERROR: NetworkClient._ConnectToServer has not been overridden for " + gameObject.name);
        }

        //Control Functions
        private void Update()
        {
            // The NotConnected state has no case, so Update does nothing then.
            switch (connectionState)
            {
                case NetworkClientConnectionState.Starting:
                {
                    if (timer.IsDone == false)
                    {
                        return;
                    }

                    // The state changes before any connection work so this block runs once per
                    // connection attempt.
                    connectionState = NetworkClientConnectionState.Connecting;

                    IServerStruct serverStruct = network.PendingServerStruct_Final;
                    liteNetClient = new NetManager(this);
                    liteNetClient.Start();

                    //SET UPDATE TIME
                    int networkOptimizationAmount = 15;
                    // LiteNetLib's UpdateTime is the interval in milliseconds of the manager's
                    // internal update.
                    liteNetClient.UpdateTime = networkOptimizationAmount;

                    string address = serverStruct.Address;
                    // The localhost override replaces only the address; the port and connection
                    // key still come from the pending server struct.
                    if (game.ForceLocalhost == true)
                    {
                        Debug.Log("DEV: FORCING TO CONNECT TO 127.0.0.1");
                        address = "127.0.0.1";
                    }

                    int port = serverStruct.Port;

                    Debug.Log("NETWORK CLIENT: Connecting to " + address + ":" + port + " ...");
                    liteNetClient.Connect(address, port, serverStruct.ConnectionKey);

                    break;
                }
                case NetworkClientConnectionState.Connecting:
                {
                    // PollEvents delivers queued network events to this listener's callbacks on
                    // Unity's main thread.
                    liteNetClient.PollEvents();
                    break;
                }
                case NetworkClientConnectionState.Connected:
                {
                    liteNetClient.PollEvents();
                    break;
                }
            }
        }

        //Virtual Functions
        public void OnPeerConnected(NetPeer newServerPeer)
        {
            // The device is told first; serverPeer is assigned before _OnConnectedToServer so the
            // subclass hook can already send.
            device.OnConnectedToServer();

            connectionState = NetworkClientConnectionState.Connected;
            serverPeer = newServerPeer;

            Debug.Log("NETWORK CLIENT: " + gameObject.name + " connected to server " + newServerPeer);
            _OnConnectedToServer();
        }
        protected virtual void _OnConnectedToServer()
        {
        }
        public void OnNetworkError(System.Net.IPEndPoint endPoint, System.Net.Sockets.SocketError socketErrorCode)
        {
            Debug.LogError("NETWORK CLIENT: Received error " + socketErrorCode);
        }
        public void OnNetworkReceiveUnconnected(System.Net.IPEndPoint remoteEndPoint, NetPacketReader reader, UnconnectedMessageType messageType)
        {
        }
        /// <summary>
        /// A client only connects out; incoming connections are refused.
        /// </summary>
        public void OnConnectionRequest(ConnectionRequest request)
        {
            request.Reject();
        }
        public void OnNetworkLatencyUpdate(NetPeer peer, int latency)
        {
            // Forwards LiteNetLib's latency report to the subclass hook; the peer argument is
            // ignored since a client has only one server.
            _OnPingUpdated(latency);
        }
        protected virtual void _OnPingUpdated(int newPing)
        {
        }
        public void OnPeerDisconnected(NetPeer peer, DisconnectInfo disconnectInfo)
        {
            Debug.LogWarning("NETWORK CLIENT: " + gameObject.name + " disconnected: " + disconnectInfo.Reason);
            // The subclass hook runs before OnDisconnected, so it still sees the earlier
            // connection state.
            _OnDisconnectedFromServer(disconnectInfo);

            OnDisconnected();
        }
        /// <summary>
        /// When no NetManager has been created this does nothing, the component stays enabled and
        /// the device is not notified.
        /// </summary>
        public void Disconnect()
        {
            if (liteNetClient != null)
            {
                liteNetClient.Stop();
                OnDisconnected();
            }
        }
        private void OnDisconnected()
        {
            device.OnDisconnectedFromServer();

            connectionState = NetworkClientConnectionState.NotConnected;
            
            // Disabling stops Update and therefore all polling; the component must be re-enabled
            // before Update runs again.
            enabled = false;
        }
        protected virtual void _OnDisconnectedFromServer(DisconnectInfo disconnectInfo)
        {
        }
    }
}
