/*
 * A reusable record of one connected peer's LiteNetLib peer, platform, Steam account and connect
 * time; Init attaches the peer and ReturnToPool resets every field before adding the record back
 * to Network's pool.
 */
using LiteNetLib;
using UnityEngine;

namespace Tallowmere2
{
    public class NetworkClientStruct : TallowClass
    {
        [Header("Network Client Struct")]
        public NetPeer liteNetPeer;
        public PlatformID platformID;
        public ulong steamAccountID;
        public int timestampConnected;

        public void Init(NetPeer newPeer)
        {
            liteNetPeer = newPeer;
        }
        /// <summary>
        /// Reads through liteNetPeer, so it is valid only between Init and ReturnToPool.
        /// </summary>
        public string IpAddress
        {
            get { return liteNetPeer.Address.ToString(); }
        }
        public void ReturnToPool()
        {
            liteNetPeer = null;
            platformID = PlatformID.Null;
            steamAccountID = 0;
            timestampConnected = 0;

            network.availableNetworkClientStructs.Add(this);
        }
    }
}
