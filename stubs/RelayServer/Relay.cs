// Stand-in for the relay server program that online co-op goes through, which is not among the
// game's files. It runs no game: a game it makes has one blank room 0, its current room, and no
// creatures, merchant or any other server answer. It keeps the games that hosts make, admits
// players into them, and passes on what each peer sends to the other peers of its game, on
// 127.0.0.1 only. Handshakes, games, rooms, players and the messages it makes are the game's own
// structs.
using System;
using System.Collections.Generic;
using System.Net;
using LiteNetLib;
using LiteNetLib.Utils;
using Tallowmere2;
using DisconnectReason = Tallowmere2.DisconnectReason;

namespace RelayStandIn
{
    public class Relay
    {
        readonly NetManager manager;
        // The relay's own NetIDs: one per game.
        readonly NetIDDatabase gameNetIDs = new NetIDDatabase();
        readonly List<GameStruct> games = new List<GameStruct>();
        readonly Dictionary<NetPeer, PlayerStruct> players = new Dictionary<NetPeer, PlayerStruct>();
        readonly NetDataWriter writer = new NetDataWriter();
        readonly Random random = new Random();
        readonly Network network = Network.Global;

        /// <summary>Admits the peers that present the game's relay connection key.</summary>
        public Relay()
        {
            string connectionKey = network.RelayServerConnectionKey;
            var listener = new EventBasedNetListener();
            listener.ConnectionRequestEvent += request => request.AcceptIfKey(connectionKey);
            listener.NetworkReceiveEvent += OnReceive;
            listener.PeerDisconnectedEvent += (peer, _) => OnLeft(peer);
            manager = new NetManager(listener);
        }

        public bool Start(int port) => manager.Start(IPAddress.Loopback, IPAddress.IPv6Loopback, port);
        public void PollEvents() => manager.PollEvents();
        public void Stop() => manager.Stop();
        public int ConnectedPeersCount => manager.ConnectedPeersCount;

        void OnReceive(NetPeer peer, NetPacketReader reader, byte channel, DeliveryMethod deliveryMethod)
        {
            byte[] bytes = reader.GetRemainingBytes();
            reader.Recycle();
            if (players.TryGetValue(peer, out PlayerStruct sender))
            {
                SendToOthers(sender.parentNetIDDatabase.gameStruct, peer, bytes, channel, deliveryMethod);
            }
            else if (bytes.Length > 0 && bytes[0] == network.message_handshakeWithRelayServer.HeaderByte)
            {
                var handshakeReader = new NetDataReader(bytes);
                handshakeReader.GetByte();
                OnHandshake(peer, new NetworkHandshakeStruct(handshakeReader));
            }
        }

        void OnHandshake(NetPeer peer, NetworkHandshakeStruct handshake)
        {
            GameStruct gameStruct;
            if (handshake.clientIntention.id == NetworkClientIntentionID.ConnectingToRelayServerAsHost)
            {
                // The database's first game mode and difficulty, as an empty game takes them.
                Database db = Database.Global;
                gameStruct = new GameStruct { gameName = handshake.gameName, password = handshake.password, gameMode = db.gameModes[0], difficultyMode = db.difficultyModes[0] };
                gameStruct.AssignNewNetID(gameNetIDs, NetIDType.Master);
                // A blank room 0 as its current room, as Game.OnDungeonEditorStarted makes one; nothing is made in it.
                DungeonRoomStruct roomStruct = new DungeonRoomStruct(0);
                roomStruct.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
                gameStruct.netIDDatabase.InsertDungeonRoomStruct(roomStruct);
                gameStruct.CurrentDungeonRoomNetID = roomStruct.netID;
                games.Add(gameStruct);
            }
            else
            {
                gameStruct = games.Find(game => game.netID == handshake.existingGameNetID);
                DisconnectReason refusal = gameStruct == null ? DisconnectReason.GameDoesNotExist
                    : gameStruct.password != handshake.password ? DisconnectReason.IncorrectPassword
                    : DisconnectReason.Null;
                if (refusal != DisconnectReason.Null)
                {
                    manager.DisconnectPeer(peer, new[] { (byte)refusal });
                    return;
                }
            }

            PlayerStruct playerStruct = AddPlayer(gameStruct, peer, handshake);
            if (gameStruct.hostPlayerNetID.ushortValue == 0) gameStruct.hostPlayerNetID = playerStruct.netID;
            var confirmation = new NetworkConfirmation_OkayToJoinGame(playerStruct.netID, gameStruct, playerStruct.sessionID);
            peer.Send(Message(network.message_handshakeWithRelayServer, confirmation), DeliveryMethod.ReliableOrdered);
            var joined = new NetworkPlayerJoinedGameStruct(playerStruct, playerStruct.CreatureStruct);
            SendToOthers(gameStruct, peer, Message(network.message_playerJoinedGame, joined), 0, DeliveryMethod.ReliableOrdered);
        }

        /// <summary>The peer's player and its creature, made as the game makes a player's (Player.cs), from the handshake.</summary>
        PlayerStruct AddPlayer(GameStruct gameStruct, NetPeer peer, NetworkHandshakeStruct handshake)
        {
            NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
            LastUsedPlayerInfo info = handshake.lastUsedPlayerInfo;
            var playerStruct = new PlayerStruct(NetID.zero, handshake.newPlayerJoiningAccountDisplayName, info, handshake.steamAccountID, netIDDatabase.playerStructs);
            playerStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
            netIDDatabase.InsertPlayerStruct(playerStruct);
            playerStruct.sessionID = random.Next(1, int.MaxValue);
            CreatureStruct.CreateAndLinkNakedCreatureStructForPlayer(playerStruct, info.CreatureBodyPrefab_Unverified, info.CharacterClassID_Unverified, gameStruct);

            var client = new NetworkClientStruct { platformID = handshake.platformID, steamAccountID = handshake.steamAccountID };
            client.Init(peer);
            gameStruct.networkClientStructs.Add(client);
            players.Add(peer, playerStruct);
            return playerStruct;
        }

        /// <summary>A peer that leaves is taken out of its game, and the game's other peers are told.</summary>
        void OnLeft(NetPeer peer)
        {
            if (!players.Remove(peer, out PlayerStruct playerStruct)) return;
            NetIDDatabase netIDDatabase = playerStruct.parentNetIDDatabase;
            GameStruct gameStruct = netIDDatabase.gameStruct;
            gameStruct.networkClientStructs.RemoveAll(client => client.liteNetPeer == peer);
            netIDDatabase.RemoveCreatureStruct(playerStruct.creatureNetID, true);
            netIDDatabase.RemovePlayerStruct(playerStruct.netID);
            // Hard: the player is gone from the game, as the stand-in takes no rejoins.
            var left = new NetworkStruct_NetID_Byte(playerStruct.netID, (byte)PlayerDisconnectionType.Hard);
            SendToOthers(gameStruct, peer, Message(network.message_playerDisconnected, left), 0, DeliveryMethod.ReliableOrdered);
        }

        static void SendToOthers(GameStruct gameStruct, NetPeer sender, byte[] bytes, byte channel, DeliveryMethod deliveryMethod)
        {
            foreach (NetworkClientStruct client in gameStruct.networkClientStructs)
            {
                if (client.liteNetPeer != sender) client.liteNetPeer.Send(bytes, channel, deliveryMethod);
            }
        }

        /// <summary>A message as the game writes one: its header byte, then its struct.</summary>
        byte[] Message(NetworkMessage message, INetworkMessageStruct messageStruct)
        {
            writer.Reset();
            writer.Put(message.HeaderByte);
            messageStruct.AddBytesToWriter(writer);
            return writer.CopyData();
        }
    }
}
