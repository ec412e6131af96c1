/*
 * Sets up only the online parts of the game scene by hand, with most behaviours switched off, and
 * drives them with frames. Each frame advances the PlayerLoop and polls a local relay and a
 * RemotePeer, so LiteNetLib traffic over loopback completes within real-time limits. RemotePeer is
 * a plain LiteNetLib manager on the far side: either a relay that accepts connections and only
 * records what it receives, or a client that connects to the relay and sends game messages as a
 * header byte followed by a struct. The tests host, join, chat, throw items, time out, idle and
 * reconnect, then check both ends. One test also round-trips every NetworkStruct it can fill
 * through its bytes. Exceptions logged along the way are collected, and those thrown inside room
 * loading are filtered out before they are checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using LiteNetLib.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// The parts of the scene that online co-op touches: the app, device (with its relay client and
    /// relay server), database, network and game, and what going online and offline updates (the
    /// mini pause menu, the HUDs, the chat panel, the alert box...). The singletons are set the way
    /// their OnAwakes set them; Network.OnAwake and Device.OnAwake2 themselves run. Game states
    /// and the game's other behaviours are switched off, as in the scene, until the code turns
    /// them on.
    /// </summary>
    internal sealed class OnlineScene
    {
        public readonly App app;
        public readonly Device device;
        public readonly Database db;
        public readonly Network network;
        public readonly Game game;
        public readonly ChatPanel chatPanel;
        public readonly RelayClient relayClient;
        public readonly RelayServer relayServer;
        public readonly NetworkServer_Personal personalServer;
        readonly List<string> exceptions = new List<string>();

        public OnlineScene()
        {
            // The handler stays registered for as long as the scene exists. It keeps the stack
            // trace of every exception Unity logs, and Exceptions later filters these.
            Application.logMessageReceived += (condition, trace, type) =>
            {
                if (type == LogType.Exception) exceptions.Add(trace);
            };

            app = Add<App>("App");
            app.version = Add<Version>("Version");
            app.version.versionStruct.bigNumber = 1;
            // The platform's account display name becomes the host player's name, which a later
            // test checks as "Desktop Player".
            app.platform_genericDesktop = Wire(Add<Platform_GenericDesktop>("Platform_GenericDesktop"), "accountDisplayName");
            app.platform_genericDesktop.accountDisplayName.theString = "Desktop Player";
            app.OnAwake();

            device = Add<Device>("Device");
            device.mouse = Off(Add<Mouse>("Mouse"));
            // The relay server and client start disabled. They reach the device through its
            // non-public fields, which are set by reflection before Device.OnAwake runs.
            relayServer = Off(Add<RelayServer>("RelayServer"));
            relayClient = Off(Add<RelayClient>("RelayClient"));
            Set(device, "relayClient", relayClient);
            Set(device, "relayServer", relayServer);
            device.OnAwake();

            db = Add<Database>("Database");
            Database2 db2 = db.database2 = Add<Database2>("Database2");
            db2.tabGroup_merchant = Add<TabGroup>("TabGroup_Merchant");
            db2.gameState_purchasingItemFromMerchantOnline = State<GameState_PurchasingItemFromMerchantOnline>();
            db2.gameState_sellingItemToMerchantOnline = State<GameState_SellingItemToMerchantOnline>();
            db2.gameState_viewingHighScoreCanvas = State<GameState>();
            db.gameState_network_startingServer = State<GameState>();
            db.gameState_handshakingWithServer = State<GameState_HandshakingWithServer>();
            db.gameState_initialisingAsNetworkHost = State<GameState_InitialisingAsNetworkHost>();
            db.gameState_disconnected = State<GameState_Disconnected>();
            db.gameState_rompingThroughDungeon = State<GameState_RompingThroughDungeon>();
            db.gameState_viewingAlertBox = State<GameState_ViewingAlertBox>();
            db.gameState_showingCutscene = State<GameState_ShowingCutscene>();
            db.gameState_promptingToSkipCutscene = State<GameState>();
            db.gameState_returningToTitleScreen = State<GameState_ReturningToTitleScreen>();
            db.gameState_retrievingInternetGameList = State<GameState_RetrievingInternetGameList>();
            db.gameState_retrievingRelayServers = State<GameState_RetrievingRelayServers>();
            db.defaultLanguage = Add<Language>("English");
            db.defaultLanguage.id = LanguageID.English;
            // Inactive objects never run Awake or Update, so this player prefab and its custom
            // creature prefab stay as they are built here.
            db.playerPrefab = Add<Player>("Player Prefab", false);
            db.playerPrefab.customCreaturePrefab = Add<CreaturePrefab>("Custom Creature Prefab", false);
            db.playerPrefab.customCreaturePrefab.id = CreaturePrefabID.Custom;
            db.dict_creaturePrefabs.Add(CreaturePrefabID.Custom, db.playerPrefab.customCreaturePrefab);
            var body = Add<CreatureBody>("Catbeast", false);
            body.id = CreatureBodyID.Catbeast;
            db.dict_creatureBodies.Add(body.id, body);
            db.faction_light = Add<Faction_Light>("Faction_Light");
            db.faction_light.id = FactionID.Light;
            var gameMode = Add<GameMode>("MainStory");
            gameMode.id = GameModeID.MainStory;
            // The assignment stores the mode in the dictionary, and its value, the same mode, is
            // then added to the list.
            db.gameModes.Add(db.dict_gameModes[gameMode.id] = gameMode);
            var difficulty = Add<DifficultyMode>("Softcore");
            difficulty.id = DifficultyModeID.Softcore;
            db.difficultyModes.Add(db.dict_difficultyModes[difficulty.id] = difficulty);
            // Chat message profiles are set up for the System and PlayerMessage types only.
            foreach (ChatPanelMessageType type in new[] { ChatPanelMessageType.System, ChatPanelMessageType.PlayerMessage })
            {
                var profile = Add<ChatPanelMessageProfile>(type + " Profile");
                profile.type = type;
                db.dict_chatPanelMessageTypes_chatPanelMessageProfiles.Add(type, profile);
            }
            // Database.Global is assigned before OnAwake2, so the device's second wake already
            // finds it.
            Database.Global = db;
            device.OnAwake2();

            game = Add<Game>("Game");
            game.account = new Account();
            game.gameSetup = Wire(Add<GameSetup>("GameSetup"), "newCharacter_customName");
            // Caps the custom name at 20 characters.
            game.gameSetup.newCharacter_customName.maxLength = 20;
            game.systemPlayer = Off(Add<Player>("System Player"));
            game.systemPlayer.toggleDevBar = Off(Add<InputAction>("Toggle Dev Bar"));
            game.optionContainer = new GameObject("Options").transform;
            game.gameSetupCanvas = Add<GameSetupCanvas>("GameSetupCanvas");
            game.highScoreCanvas = Add<HighScoreCanvas>("HighScoreCanvas", false);
            // The players' input is not read here.
            Player player = Off(Add<Player>("Player 1"));
            player.goldSyncer = Off(Add<PlayerGoldSyncer>("Gold Syncer"));
            player.goldSyncer.player = player;
            // The scene's one human player, which becomes the host player in the hosting tests.
            game._humanPlayers_internal.Add(player);
            game.miniPauseMenu = Add<MiniPauseMenu>("MiniPauseMenu");
            game.miniPauseMenu.onlineInfoContainer = Wire(Add<OnlineInfoContainer>("OnlineInfoContainer"), "text_gameName", "text_playersAndPing");
            game.onlineHudCanvas = Add<OnlineHudCanvas>("OnlineHudCanvas");
            game.onlineHudCanvas.miniPlayerPanelPrefab = Add<HUD_MiniPlayerPanel>("Mini Player Panel", false);
            game.systemInfoPanel = Wire(Add<SystemInfoPanel>("SystemInfoPanel"), "panel", "pingBar", "battery", "text_fps", "text_rectTransform");
            game.option_showPingBar = Add<Option_ShowPingBar>("Option_ShowPingBar");
            game.option_showBattery = Add<Option_ShowBattery>("Option_ShowBattery");
            game.option_hideMouseCursor = Add<Option_HideMouseCursor>("Option_HideMouseCursor");
            game.option_showFPS = Off(Add<Option_ShowFPS>("Option_ShowFPS"));
            game.offscreenIndicatorCanvas = Add<OffscreenIndicatorCanvas>("OffscreenIndicatorCanvas");
            game.versionInfoOverlay = Wire(Add<VersionInfoOverlay>("VersionInfoOverlay"), "textComponent");
            game.category_internetGames = Off(Add<Category_InternetGames>("Category_InternetGames"));
            game._alertBox = Wire(Add<AlertBox>("AlertBox"), "innerPanel", "checkmark", "containerRectTransform", "headerText", "descriptionText",
                "canvasGroup_overlay", "canvasGroup_box", "titleImage", "signIn_container", "diamondContainer", "buttonContainer", "buttonA", "buttonB", "button_giantConfirm", "promptSound");
            game.soundEffectPlayer = Add<SoundEffectPlayer>("SoundEffectPlayer");
            db.soundEffectInstancePrefab = Wire(Add<SoundEffectInstance>("Sound Effect Instance", false), "audioSource");
            // The canvas menu is created inactive, with only its back and confirm buttons wired.
            game._canvasMenu = Wire(Add<CanvasMenu>("CanvasMenu", false), "backButton", "confirmButton");
            game.cutscene = Off(Add<Cutscene>("Cutscene"));
            game.notificationSystem = Wire(Add<NotificationSystem>("NotificationSystem", false), "canvas", "divPrefab");
            Wire(game.notificationSystem.divPrefab, "image", "text_title", "textComponent", "hiddenTextComponent", "canvasGroup", "rectTransform",
                "topLeftPoint", "bottomLeftPoint", "image_titleBackground_top", "image_titleBackground_bottom", "image_bottomGlow", "whiteOverlay");
            // The div template is parented under the notification canvas. The system is then
            // activated, so its Awake sees every wired reference.
            game.notificationSystem.divPrefab.transform.SetParent(game.notificationSystem.canvas.transform);
            game.notificationSystem.gameObject.SetActive(true);
            game.inputPreventer = Off(Add<InputPreventer>("InputPreventer"));

            chatPanel = game.chatPanel = Wire(Add<ChatPanel>("ChatPanel"), "customString", "inputPrompt", "rowContainer", "text_keyCode_chat");
            chatPanel.customString.maxLength = 100;
            chatPanel.maxVisibleMessages = 5;
            chatPanel.rowDuration_visible = 10;
            chatPanel.rowPrefab = Wire(Add<ChatPanelRow>("Chat Row"), "text_nameAndMessage_hidden", "text_nameAndMessage_visible",
                "text_name_hidden", "text_name_visible", "text_extraLoot", "nameBackgroundImage", "nameContainer", "nameRectTransform", "canvasGroup", "positionLerper");
            Wire(chatPanel.rowPrefab.positionLerper, "rectTransform");
            // Starts from an empty GameStruct. Tests that host wait until it is replaced by one
            // whose gameName is set.
            game.currentGameStruct = new GameStruct();
            Game.Global = game;
            // Game.Global must be set before the chat panel's app-started step runs.
            chatPanel.OnAppStarted();

            network = Add<Network>("Network");
            network.afkDisconnector = Off(Add<AfkDisconnector>("AfkDisconnector"));
            network.customString_port = Add<CustomString>("Port");
            network.customString_gameName = Add<CustomString>("Game Name");
            network.customString_gameName.maxLength = 32;
            network.customString_createGame_password = Add<CustomString>("Create Game Password");
            network.customString_joinGame_password = Add<CustomString>("Join Game Password");
            network.clientIntention_connectingToRelayServerAsHost = Add<NetworkClientIntention_ConnectingToRelayServerAsHost>("As Host");
            network.clientIntention_connectingToRelayServerAsHost.id = NetworkClientIntentionID.ConnectingToRelayServerAsHost;
            network.clientIntention_connectingToRelayServerAsClient = Add<NetworkClientIntention_ConnectingToRelayServerAsClient>("As Client");
            network.clientIntention_connectingToRelayServerAsClient.id = NetworkClientIntentionID.ConnectingToRelayServerAsClient;
            personalServer = network.personalServer = Off(Add<NetworkServer_Personal>("Personal Server"));
            // Network.OnAwake runs last, once every reference it uses is in place.
            network.OnAwake();
        }

        /// <summary>
        /// The active state is set before the component is added, so an inactive object's Awake is
        /// held back.
        /// </summary>
        static T Add<T>(string name, bool active = true) where T : Component
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(active);
            return gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Disables the behaviour and returns it, so it can wrap a freshly added component in one
        /// line.
        /// </summary>
        static T Off<T>(T behaviour) where T : MonoBehaviour
        {
            behaviour.enabled = false;
            return behaviour;
        }

        /// <summary>A game state as the scene holds it: switched off until it is added to the stack.</summary>
        static T State<T>() where T : GameState => Off(Add<T>(typeof(T).Name));

        /// <summary>Gives each named reference of the component a new object of the field's type, as the scene wires it.</summary>
        static T Wire<T>(T component, params string[] fields) where T : Component
        {
            foreach (string name in fields)
            {
                // The name is looked up on the component's runtime type, including non-public
                // fields. Private fields declared only on a base type are not found this way.
                FieldInfo field = component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                var gameObject = new GameObject(name);
                // A GameObject field receives the new object itself. Any other field receives a
                // new component of the field's type on that object.
                object value = field.FieldType == typeof(GameObject) ? gameObject : gameObject.AddComponent(field.FieldType);
                // Wired TallowBehaviours are switched off as they are created.
                if (value is TallowBehaviour behaviour) behaviour.enabled = false;
                field.SetValue(component, value);
            }
            return component;
        }

        /// <summary>
        /// Sets a field, public or not, by name through reflection.
        /// </summary>
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

        /// <summary>A UDP port nothing listens on at the moment.</summary>
        public static int FreePort()
        {
            // Binding port 0 lets the system choose an unused UDP port. The socket is closed on
            // return, which frees the port for the caller.
            using var socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            return ((IPEndPoint)socket.Client.LocalEndPoint).Port;
        }

        /// <summary>Runs frames (the peers poll the network in Update) until the condition holds or the seconds pass.</summary>
        public bool FramesUntil(Func<bool> condition, int seconds = 5)
        {
            // The deadline is wall-clock time. The condition is checked before each frame, so if
            // it already holds the method returns true without running any.
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline) return false;
                Frame();
            }
            return true;
        }

        /// <summary>The other program at the far end (a silent relay server or another player), polled once a frame.</summary>
        public RemotePeer remote;

        /// <summary>The relay stand-in on 127.0.0.1, polled once a frame as its program polls it.</summary>
        public RelayStandIn.Relay relay;
        public int relayPort;

        void Frame()
        {
            // The game's frame runs first, then the relay and the remote peer handle their
            // received events. The short sleep gives LiteNetLib's socket threads time to move
            // data.
            PlayerLoop.RunFrame();
            relay?.PollEvents();
            remote?.manager.PollEvents();
            Thread.Sleep(2);
        }

        /// <summary>Runs frames for the given milliseconds.</summary>
        public void RunFrames(int milliseconds)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (DateTime.UtcNow < end) Frame();
        }

        /// <summary>Starts a server of the game on a free port of this machine and waits until it runs.</summary>
        public void Start(NetworkServer server)
        {
            // A fresh free port is chosen for every start. The assert message is Exceptions, so a
            // failure shows the logged traces.
            server.GamePort = FreePort();
            server.StartServer(4);
            Assert.True(FramesUntil(() => server.IsRunningOnThisDevice), Exceptions);
        }

        /// <summary>Hosting: the relay client connects, as host, to the relay server the host list gives, here at 127.0.0.1.</summary>
        public void ConnectAsHost(int port)
        {
            network.customString_gameName.theString = "Test Dungeon";
            network.customString_createGame_password.theString = "secret";
            // The password is recorded as already sent, matching the password the game is created
            // with.
            network.lastPasswordSentToRelayServer = "secret";
            // The pending server points at the loopback address and the given port.
            network.SetPendingServerStruct(new RelayServerStruct { name = "local", address = "127.0.0.1", port = (ushort)port });
            game.ConnectToRelayServer(network.clientIntention_connectingToRelayServerAsHost);
        }

        /// <summary>Starts the relay stand-in on a free port of 127.0.0.1.</summary>
        public void StartTheRelay()
        {
            relay = new RelayStandIn.Relay();
            relayPort = FreePort();
            Assert.True(relay.Start(relayPort));
        }

        /// <summary>Hosts on the relay stand-in and waits until the game it confirms is this device's current game.</summary>
        public GameStruct HostOnTheRelay()
        {
            // Starts the relay on a fresh port and hosts there.
            StartTheRelay();
            ConnectAsHost(relayPort);
            // The scene's GameStruct has a null gameName until the relay's confirmed game replaces
            // it.
            Assert.True(FramesUntil(() => game.currentGameStruct.gameName != null), Exceptions);
            return game.currentGameStruct;
        }

        /// <summary>Another client on the relay, in place of the one before; waits until it is connected.</summary>
        public RemotePeer ConnectToTheRelay()
        {
            // The previous remote is stopped first, so only one remote client is connected to the
            // relay at a time.
            remote?.Dispose();
            remote = RemotePeer.Client(relayPort, network.RelayServerConnectionKey);
            Assert.True(FramesUntil(() => remote.peer != null), Exceptions);
            return remote;
        }

        /// <summary>A second client, the test's own, joins the hosted game with its password; waits until the relay has confirmed it and the host knows of it.</summary>
        public NetworkConfirmation_OkayToJoinGame JoinTheHostedGame(GameStruct hosted)
        {
            // Joins using the hosted game's net id and "secret", the password ConnectAsHost
            // created it with.
            ConnectToTheRelay().Handshake(network.clientIntention_connectingToRelayServerAsClient, hosted.netID, "secret", "Other");
            // Waits until the joiner has received exactly one message, the confirmation, and the
            // host's game lists two players.
            Assert.True(FramesUntil(() => remote.received.Count == 1 && hosted.netIDDatabase.playerStructs.Count == 2), Exceptions);
            return remote.Confirmation();
        }

        public Alert CurrentAlert => game._alertBox.currentAlert;

        /// <summary>
        /// True once the server holds exactly one client.
        /// </summary>
        public bool ServerHasTheClient => relayServer.dictionary_liteNetPeerIDs_networkClientStructs.Count == 1;

        /// <summary>
        /// Single() throws unless the server holds exactly one client.
        /// </summary>
        public LiteNetLib.NetPeer PeerOnTheRelayServer => relayServer.dictionary_liteNetPeerIDs_networkClientStructs.Values.Single().liteNetPeer;

        /// <summary>
        /// The exceptions the frames logged, but those of a game's rooms: the scene has none of a
        /// room's objects, so loading a game stops at the transition to its first room, and a
        /// player joining it has no room for their creature.
        /// </summary>
        public string Exceptions => string.Join("\n", exceptions.Where(trace => !ThrownIn(trace, typeof(Game), nameof(Game._LoadSavedGameFromGameStruct))
            && !ThrownIn(trace, typeof(Creature), nameof(Creature.InstantiateCreature))));

        /// <summary>
        /// The first line beginning with "at " is the frame where the exception was thrown. It is
        /// matched against " Namespace.Type.Method(".
        /// </summary>
        static bool ThrownIn(string trace, Type type, string method) =>
            trace.Split('\n').First(line => line.TrimStart().StartsWith("at ")).Contains(" " + type.FullName + "." + method + "(");

        public PlayerStruct AddPlayer(GameStruct gameStruct, ushort id, string name)
        {
            // The player gets a Master net id built from the given id. Dictionary.Add throws if
            // that id is already taken in this game.
            var playerStruct = new PlayerStruct(new NetID(NetIDType.Master, id), name, default, 0, gameStruct.netIDDatabase.playerStructs);
            gameStruct.netIDDatabase.playerStructs.Add(playerStruct.netID, playerStruct);
            return playerStruct;
        }

        /// <summary>Gives the string ID its English text, as the language table does.</summary>
        public void SetString(string id, string english)
        {
            // Each string id needs its own entry; a second SetString for the same id throws when
            // the entry is added to the dictionary.
            var languageString = Add<LanguageString>(id);
            languageString.english = english;
            db.dict_stringIDs_languageStrings.Add(id, languageString);
        }

        /// <summary>
        /// Exposes the private Add so tests can create scene objects.
        /// </summary>
        public static T AddComponent<T>(string name) where T : Component => Add<T>(name);

        /// <summary>
        /// The text of every message currently held by the chat panel, in order.
        /// </summary>
        public List<string> ChatLines => chatPanel.messageStructs.Select(m => m.message).ToList();
    }

    /// <summary>
    /// Another program at the far end of the connection, on LiteNetLib as the game: a relay server
    /// that only takes what it is sent (it never answers), or another player's client.
    /// </summary>
    internal sealed class RemotePeer : IDisposable
    {
        public readonly LiteNetLib.NetManager manager;
        public readonly List<byte[]> received = new List<byte[]>();
        public LiteNetLib.NetPeer peer;
        public LiteNetLib.DisconnectInfo? disconnected;
        /// <summary>What the far end gave with the disconnect (a relay's reason).</summary>
        public byte[] disconnectData;
        public int port;

        RemotePeer(string acceptedKey)
        {
            var listener = new LiteNetLib.EventBasedNetListener();
            // Only connection requests that present acceptedKey are accepted. Client passes null
            // because it only ever connects out.
            listener.ConnectionRequestEvent += request => request.AcceptIfKey(acceptedKey);
            listener.PeerConnectedEvent += newPeer => peer = newPeer;
            // Whatever the far end sends with the disconnect, such as a relay's one-byte reason,
            // is kept as raw bytes.
            listener.PeerDisconnectedEvent += (_, info) => { disconnected = info; disconnectData = info.AdditionalData?.GetRemainingBytes(); };
            // The payload is copied before Recycle hands the reader back to LiteNetLib's pool.
            listener.NetworkReceiveEvent += (_, reader, _, _) => { received.Add(reader.GetRemainingBytes()); reader.Recycle(); };
            manager = new LiteNetLib.NetManager(listener);
        }

        public static RemotePeer RelayServer(int port, string key)
        {
            var remote = new RemotePeer(key) { port = port };
            // Listens on the given port, accepting peers that present the key.
            remote.manager.Start(port);
            return remote;
        }

        public static RemotePeer Client(int serverPort, string key)
        {
            var remote = new RemotePeer(null);
            // Starts on a port the system picks and connects to the loopback address, presenting
            // the key.
            remote.manager.Start();
            remote.manager.Connect("127.0.0.1", serverPort, key);
            return remote;
        }

        /// <summary>Sends one of the game's messages: its header byte, then its struct.</summary>
        public void Send(NetworkMessage message, INetworkMessageStruct messageStruct)
        {
            var writer = new NetDataWriter();
            writer.Put(message.HeaderByte);
            messageStruct.AddBytesToWriter(writer);
            // Sent reliable and ordered over peer, so it can only be called once the connection
            // has given this peer.
            peer.Send(writer, LiteNetLib.DeliveryMethod.ReliableOrdered);
        }

        /// <summary>A handshake with the relay as the game's clients send it: hosting, or joining the given game.</summary>
        public void Handshake(NetworkClientIntention intention, NetID gameNetID, string password, string name)
        {
            // With the host intention, the game net id is NetID.zero. With the client intention,
            // it names the game to join.
            var handshake = new NetworkHandshakeStruct("1.0.0", PlatformID.Null, intention, 0, password, default, 0)
                { existingGameNetID = gameNetID, newPlayerJoiningAccountDisplayName = name };
            Send(Network.Global.message_handshakeWithRelayServer, handshake);
        }

        /// <summary>The relay's answer to the handshake, the first message received.</summary>
        public NetworkConfirmation_OkayToJoinGame Confirmation()
        {
            // The relay's answer has to be the first message received. Its header byte is checked,
            // and the rest is read as the confirmation.
            var reader = new NetDataReader(received[0]);
            Assert.Equal(Network.Global.message_handshakeWithRelayServer.HeaderByte, reader.GetByte());
            return new NetworkConfirmation_OkayToJoinGame(reader);
        }

        public void Dispose() => manager.Stop();
    }

    public class OnlineTests : GameTest, IDisposable
    {
        OnlineScene scene;

        /// <summary>
        /// The scene stays null in tests that never build one, hence the null checks. Stopping the
        /// remote and the relay releases their sockets before the next test.
        /// </summary>
        public new void Dispose()
        {
            scene?.remote?.Dispose();
            scene?.relay?.Stop();
            base.Dispose();
        }

        [Fact]
        public void HostingOnTheRelay_ThenAPlayerJoins_ChatsAndLeaves()
        {
            scene = new OnlineScene();
            GameStruct game = scene.HostOnTheRelay();

            // The relay made the game of the host's game name, with this device's player as its host.
            Assert.Equal("Test Dungeon", game.gameName);
            PlayerStruct host = game.netIDDatabase.playerStructs.Values.Single();
            Assert.Equal("Desktop Player", host.Name);
            // The relay records this device's player as the host of the game it created.
            Assert.True(host.IsHostForGame(game));
            Assert.Same(host, scene.game._humanPlayers_internal[0].playerStruct);
            Assert.Equal(0, game.CurrentDungeonRoomStruct.RoomNumber);

            // A second client names a game: one the relay doesn't have, or the wrong password, is refused with its reason.
            NetworkClientIntention joining = scene.network.clientIntention_connectingToRelayServerAsClient;
            // Each call replaces the remote with a new client, sends the join handshake, waits
            // until it is disconnected, and returns the disconnect data, which is a single reason
            // byte.
            byte[] Refusal(NetID gameNetID, string password)
            {
                scene.ConnectToTheRelay().Handshake(joining, gameNetID, password, "Other");
                Assert.True(scene.FramesUntil(() => scene.remote.disconnected != null), scene.Exceptions);
                return scene.remote.disconnectData;
            }
            // No game has net id 99, and "wrong" does not match the password "secret".
            Assert.Equal(new[] { (byte)DisconnectReason.GameDoesNotExist }, Refusal(new NetID(NetIDType.Master, 99), "secret"));
            Assert.Equal(new[] { (byte)DisconnectReason.IncorrectPassword }, Refusal(game.netID, "wrong"));

            // With the host's password, the relay confirms the game to the joiner and tells the host.
            NetworkConfirmation_OkayToJoinGame confirmation = scene.JoinTheHostedGame(game);
            // The joiner's copy of the game carries the host's game id and host player id. The new
            // player's name appears both there and in the host's copy.
            Assert.Equal((game.netID, host.netID), (confirmation.gameStruct.netID, confirmation.gameStruct.hostPlayerNetID));
            Assert.Equal("Other", confirmation.gameStruct.netIDDatabase.GetPlayerStruct(confirmation.newPlayerNetID).Name);
            Assert.Equal("Other", game.netIDDatabase.GetPlayerStruct(confirmation.newPlayerNetID).Name);
            Assert.Equal(0, confirmation.gameStruct.CurrentDungeonRoomStruct.RoomNumber);

            // A chat line passes through the relay to the host's chat panel.
            scene.remote.Send(scene.network.message_createChatMessage, new ChatPanelMessageStruct(ChatPanelMessageType.PlayerMessage, confirmation.newPlayerNetID, "hello"));
            Assert.True(scene.FramesUntil(() => scene.ChatLines.Contains("hello")), scene.Exceptions);

            // The joiner leaves: the relay tells the host, which takes its player out of the game.
            scene.remote.Dispose();
            Assert.True(scene.FramesUntil(() => game.netIDDatabase.playerStructs.Count == 1), scene.Exceptions);
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void OnlineAHeldKeysThrowIsSentToTheOthers_AndAReceivedThrowMakesItsHolderDropIt()
        {
            scene = new OnlineScene();
            GameStruct game = scene.HostOnTheRelay();
            NetID otherNetID = scene.JoinTheHostedGame(game).newPlayerNetID;

            // A key, the gib it turns back into, and the room that gibs go into.
            var gibs = new GameObject("Gibs").AddComponent<GibContainer>();
            var keyGib = new GameObject("Key Gib").AddComponent<Gib>();
            keyGib.id = GibID.Key_Yellow;
            keyGib.thisRigidbody = keyGib.gameObject.AddComponent<Rigidbody2D>();
            keyGib.transform.SetParent(gibs.transform);
            gibs.RebuildForDatabase(scene.db);
            scene.game.dungeonRoom = new GameObject("DungeonRoom").AddComponent<DungeonRoom>();
            // The room is switched off, and its own transform is used as the parent for gibs.
            scene.game.dungeonRoom.enabled = false;
            scene.game.dungeonRoom.gibContainer = scene.game.dungeonRoom.transform;
            var key = new GameObject("Key").AddComponent<TemporaryItem>();
            key.id = TemporaryItemID.Key;
            key.gibPrefab = keyGib;
            // Each player's creature, in the room, holding the key.
            Creature Holding(PlayerStruct playerStruct, Player player)
            {
                var gameObject = new GameObject(playerStruct.Name);
                gameObject.SetActive(false);
                Creature creature = gameObject.AddComponent<Creature>();
                creature.body = gameObject.AddComponent<CreatureBody>();
                creature.body.creature = creature;
                creature.body.hopper = gameObject.AddComponent<CreatureBodyHopper>();
                creature.body.temporaryItemPoint = creature.transform;
                creature.body.flipper = gameObject.AddComponent<Flipper>();
                creature.ai = gameObject.AddComponent<CreatureAI>();
                creature.ai.enabled = false;
                creature.player = player;
                creature.creatureStruct = playerStruct.CreatureStruct;
                creature.creatureStruct.creature = creature;
                creature.creatureStruct.currentTemporaryItemPrefab = key;
                creature.HoldTemporaryItemIfNeeded();
                return creature;
            }
            Player player = scene.game._humanPlayers_internal[0];
            player.attack = new GameObject("Attack").AddComponent<InputAction>();
            Creature host = Holding(player.playerStruct, player);
            // The remote player's creature has no local Player.
            Creature other = Holding(game.netIDDatabase.GetPlayerStruct(otherNetID), null);

            // The host's attack throws its key: its own game drops it, and the others are sent the throw.
            host.body.attackIsDown = true;
            // The body update is called directly with attack held down, which throws the key. The
            // creature no longer holds it afterwards.
            host.instantiatedTemporaryItem.OnCreatureBodyUpdate(host.body);
            Assert.Null(host.instantiatedTemporaryItem);
            byte throwHeader = scene.network.message_throwTemporaryItem.HeaderByte;
            // Waits until the remote has received a message starting with the throw header, then
            // reads the latest such message after that header byte.
            Assert.True(scene.FramesUntil(() => scene.remote.received.Any(bytes => bytes[0] == throwHeader)), scene.Exceptions);
            var reader = new NetDataReader(scene.remote.received.Last(bytes => bytes[0] == throwHeader));
            reader.GetByte();
            var thrown = new NetworkStruct_NetID_Byte_GibStruct(reader);
            Assert.Equal(host.creatureStruct.netID, thrown.netID);
            Assert.Equal((byte)TemporaryItemThrowEvent.FullThrow, thrown.Byte);
            Assert.Equal(GibID.Key_Yellow, thrown.gibStruct.id);
            // The thrown key's gib is registered in the host's game under the net id that was
            // sent.
            Assert.NotNull(game.netIDDatabase.GetGibStruct(thrown.gibStruct.netID));

            // The other player's throw, passed on by the relay, makes its creature drop the key here.
            thrown.netID = other.creatureStruct.netID;
            thrown.gibStruct.netID = new NetID(NetIDType.Temp, 99);
            scene.remote.Send(scene.network.message_throwTemporaryItem, thrown);
            // Unity's truth test treats the destroyed held item as missing.
            Assert.True(scene.FramesUntil(() => !other.instantiatedTemporaryItem), scene.Exceptions);
            Assert.NotNull(game.netIDDatabase.GetGibStruct(thrown.gibStruct.netID));
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void AnOnlineHost_ColoursThePingBarWithTheLatencyToTheRelay()
        {
            scene = new OnlineScene();
            SystemInfoPanel systemInfoPanel = scene.game.systemInfoPanel;
            // The green colour is set through reflection because the scene was built without it.
            // The bar's image is read from its private field.
            typeof(SystemInfoPanel).GetField("pingColor_green", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(systemInfoPanel, Color.green);
            var pingBar = (Image)typeof(SystemInfoPanel).GetField("pingBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(systemInfoPanel);
            scene.HostOnTheRelay();

            // Green up to 100 ms.
            Assert.True(scene.FramesUntil(() => pingBar.color == Color.green), scene.Exceptions);
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void RelayServer_PlaysAPeersMessagesInThatPeersGame_AndDropsThemWithoutOne()
        {
            scene = new OnlineScene();
            scene.Start(scene.relayServer);
            // A client presents the relay key, as RelayServerStruct and GameHeartbeat give it.
            scene.remote = RemotePeer.Client(scene.relayServer.GamePort, scene.network.RelayServerConnectionKey);
            Assert.True(scene.FramesUntil(() => scene.remote.peer != null && scene.ServerHasTheClient), scene.Exceptions);

            // The peer's game on the relay server is not the device's current game.
            var peersGame = new GameStruct();
            PlayerStruct onTheRelay = scene.AddPlayer(peersGame, 1, "Old Name");
            PlayerStruct onThisDevice = scene.AddPlayer(scene.game.currentGameStruct, 1, "Old Name");

            // Before the peer is in a game, its rename is dropped.
            scene.remote.Send(scene.network.message_setPlayerName, new NetworkStruct_NetID_String(onTheRelay.netID, "Too Early"));
            // 300 ms of frames with no peer-to-game mapping. The name stays unchanged.
            scene.RunFrames(300);
            Assert.Equal("Old Name", onTheRelay.Name);

            // Maps the peer straight to its game in the relay server's table, which the server
            // then uses.
            scene.relayServer.netPeers_gameStructs.Add(scene.PeerOnTheRelayServer, peersGame);
            scene.remote.Send(scene.network.message_setPlayerName, new NetworkStruct_NetID_String(onTheRelay.netID, "New Name"));

            Assert.True(scene.FramesUntil(() => onTheRelay.Name == "New Name"), scene.Exceptions);
            Assert.Equal("Old Name", onThisDevice.Name);

            // A world event the peer's host sets is kept in the peer's game.
            scene.remote.Send(scene.network.message_setWorldEvent, new WorldEvent(WorldEventID.HomeRoomRitual, alreadyHappened: true, 3));
            Assert.True(scene.FramesUntil(() => peersGame.GetWorldEvent(WorldEventID.HomeRoomRitual).amount == 3), scene.Exceptions);
            Assert.True(peersGame.GetWorldEvent(WorldEventID.HomeRoomRitual).hasHappened);
            Assert.False(scene.game.currentGameStruct.GetWorldEvent(WorldEventID.HomeRoomRitual).hasHappened);
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void AServerWhosePortIsTaken_StopsTryingToStart_AndStartsOnceRetried()
        {
            scene = new OnlineScene();
            using (var otherProgram = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // The other socket keeps the port busy, so the start fails and the server's state
                // drops back to Null.
                scene.personalServer.GamePort = ((IPEndPoint)otherProgram.Client.LocalEndPoint).Port;
                scene.personalServer.StartServer(4);
                Assert.True(scene.FramesUntil(() => scene.personalServer.state == NetworkServerState.Null), scene.Exceptions);
            }
            // Start picks a new free port after the socket is closed, and the server starts on it.
            scene.Start(scene.personalServer);
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void AClientWithTheWrongConnectionKey_IsRefused()
        {
            // The personal server admits the generic key; a relay server's struct gives the relay key.
            scene = new OnlineScene();
            scene.Start(scene.personalServer);
            // The relay client connects to the personal server, presenting the relay key.
            scene.ConnectAsHost(scene.personalServer.GamePort);

            Assert.True(scene.FramesUntil(() => scene.relayClient.connectionState == NetworkClientConnectionState.NotConnected), scene.Exceptions);
            Assert.Empty(scene.personalServer.dictionary_liteNetPeerIDs_networkClientStructs);
            Assert.False(scene.db.gameState_handshakingWithServer.IsOnStack);
            // The alert shows the unable-to-connect title, and its description includes the
            // rejection reason as a sentence.
            Assert.Equal(scene.db._GetString("DisconnectReason_UnableToConnect"), scene.CurrentAlert.title);
            Assert.Contains(LiteNetLib.DisconnectReason.ConnectionRejected.ToSentence(), scene.CurrentAlert.description);
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void JoiningAGameWithAPassword_SendsTheTypedOne_AndARefusalShowsItsReason()
        {
            scene = new OnlineScene();
            scene.SetString("DisconnectReason_IncorrectPassword", "Incorrect password.");
            // Another player hosts a game with a password on the relay; the game list names it.
            scene.StartTheRelay();
            // The remote hosts a game on the relay with the password "right". Its confirmation
            // supplies the game for the heartbeat the game list would hold.
            scene.ConnectToTheRelay().Handshake(scene.network.clientIntention_connectingToRelayServerAsHost, NetID.zero, "right", "Other");
            Assert.True(scene.FramesUntil(() => scene.remote.received.Count == 1), scene.Exceptions);
            var relayServer = new RelayServerStruct { address = "127.0.0.1", port = (ushort)scene.relayPort };
            var heartbeat = new GameHeartbeat(scene.remote.Confirmation().gameStruct, relayServer, "1.0.0", "right");
            // What the password prompt leaves once the player has typed and confirmed.
            scene.network.customString_joinGame_password.theString = "wrong";
            // The join sends "wrong", the typed password, instead of the heartbeat's "right". The
            // relay's refusal reason becomes the end of the alert description.
            new Action_JoinInternetGame(heartbeat, false).ExecuteAction();

            // The relay refuses it, giving its reason in the disconnect's data.
            Assert.True(scene.FramesUntil(() => scene.relayClient.connectionState == NetworkClientConnectionState.NotConnected), scene.Exceptions);
            Assert.True(scene.device.IsOffline);
            Assert.EndsWith("Incorrect password.", scene.CurrentAlert.description);
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void AHandshakeLeftUnanswered_Disconnects()
        {
            scene = new OnlineScene();
            scene.remote = RemotePeer.RelayServer(OnlineScene.FreePort(), scene.network.RelayServerConnectionKey);
            scene.ConnectAsHost(scene.remote.port);
            // Connected in the frame that sends the handshake, which starts the wait for the answer.
            Assert.True(scene.FramesUntil(() => scene.relayClient.IsConnectedToServer), scene.Exceptions);
            // A single frame lasting 4.9 s leaves the client connected. The 0.2 s that follows
            // crosses the wait limit, which therefore lies between 4.9 and 5.1 s.
            PlayerLoop.RunFrame(4.9f);
            Assert.True(scene.relayClient.IsConnectedToServer);

            PlayerLoop.RunFrame(0.2f);

            Assert.Equal(NetworkClientConnectionState.NotConnected, scene.relayClient.connectionState);
            Assert.True(scene.device.IsOffline);
            Assert.False(scene.db.gameState_handshakingWithServer.IsOnStack);
            Assert.Equal(scene.db._GetString("DisconnectReason_HandshakeUnsuccessful"), scene.CurrentAlert.title);
            // The client's disconnect reaches the silent relay too.
            Assert.True(scene.FramesUntil(() => scene.remote.disconnected != null), scene.Exceptions);
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void EveryNetworkMessage_IsFoundUnderItsOwnID()
        {
            scene = new OnlineScene();
            // Every NetworkMessage subclass in the game's assembly is counted, so adding or
            // removing one changes the expected 58.
            var messageTypes = typeof(NetworkMessage).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(NetworkMessage))).ToList();
            Assert.Equal(58, messageTypes.Count);
            foreach (Type type in messageTypes)
            {
                // Single requires exactly one Network field of each message type. GetMessage must
                // return that same instance for the message's ID.
                FieldInfo field = typeof(Network).GetFields().Single(f => f.FieldType == type);
                var message = (NetworkMessage)field.GetValue(scene.network);
                Assert.Same(message, scene.network.GetMessage(message.ID));
            }
        }

        [Fact]
        public void EveryNetworkStruct_ReadsBackWhatItWrote()
        {
            // The database holds the gib prefab that reading a GibStruct uses to fill its
            // remaining fields.
            var db = new GameObject("Database").AddComponent<Database>();
            Database.Global = db;
            var gibPrefab = new GameObject("Gib Prefab").AddComponent<Gib>();
            gibPrefab.id = GibID.RedMage_Head;
            db.dict_gibs.Add(gibPrefab.id, gibPrefab);

            int tested = 0;
            foreach (Type type in typeof(NetworkMessage).Assembly.GetTypes().Where(t => t.Name.StartsWith("NetworkStruct_")))
            {
                // Structs around a creature, item, debuff or reward payload are left to the tests
                // of those; NetworkStruct_Null carries nothing.
                ConstructorInfo readerConstructor = type.GetConstructor(new[] { typeof(NetDataReader) });
                // Structs with no NetDataReader constructor, or with fields Fill cannot build, are
                // skipped.
                if (readerConstructor == null || !CanFill(type)) continue;

                // This struct is built through its two-list constructor; every other struct is
                // filled field by field.
                object written = type == typeof(NetworkStruct_StoneOfDiashan_CutsceneData)
                    ? new NetworkStruct_StoneOfDiashan_CutsceneData((List<NetID>)Fill(typeof(List<NetID>)), (List<NetworkStruct_NetID_GibStruct>)Fill(typeof(List<NetworkStruct_NetID_GibStruct>)))
                    : Fill(type);
                var writer = new NetDataWriter();
                ((INetworkMessageStruct)written).AddBytesToWriter(writer);
                var reader = new NetDataReader(writer.CopyData());
                object read = readerConstructor.Invoke(new object[] { reader });

                AssertSame(written, read, type.Name);
                // The reader must use up exactly the bytes the writer produced.
                Assert.True(reader.AvailableBytes == 0, type.Name + " left bytes unread");
                tested++;
            }
            // At least 31 structs have to be covered. This guards against a filter that skips too
            // many.
            Assert.True(tested >= 31, tested + " structs tested");
        }

        /// <summary>
        /// The counter is shared by every Fill call in this test instance, so each filled value is
        /// different from the others.
        /// </summary>
        int fillCount;

        static bool CanFill(Type type)
        {
            // These types are leaves Fill knows how to build. Arrays and lists depend on their
            // element type, and any other value type only on its public fields.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(NetID) || type == typeof(Vector2) || type == typeof(GibStruct)) return true;
            if (type.IsArray) return CanFill(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return CanFill(type.GetGenericArguments()[0]);
            // Classes other than those listed, and value types with a field of such a class,
            // cannot be filled.
            return type.IsValueType && type.GetFields(BindingFlags.Instance | BindingFlags.Public).All(f => CanFill(f.FieldType));
        }

        /// <summary>A value of the type with every field set, each to a value of its own.</summary>
        object Fill(Type type)
        {
            // Each call takes the next n, even for bool, which is always true.
            int n = ++fillCount;
            if (type == typeof(bool)) return true;
            if (type == typeof(string)) return "text " + n;
            // An enum gets 1 or 2, alternating with n, so the value is never the default 0.
            if (type.IsEnum) return Enum.ToObject(type, 1 + n % 2);
            // n % 100 stays in the range of every primitive, including byte and sbyte.
            if (type.IsPrimitive) return Convert.ChangeType(n % 100, type);
            // NetIDs are Temp with ids from 101 upwards, one per call.
            if (type == typeof(NetID)) return new NetID(NetIDType.Temp, (ushort)(100 + n));
            if (type == typeof(Vector2)) return new Vector2(n, -n);
            if (type == typeof(GibStruct))
                return new GibStruct { id = GibID.RedMage_Head, position = new Vector2(n, 2), velocity = new Vector2(3, n), IsFacingEast = true, type = GibStructType.EliteHead,
                    netID = (NetID)Fill(typeof(NetID)), parentDungeonRoomNetID = (NetID)Fill(typeof(NetID)), birthingCreatureNetID = (NetID)Fill(typeof(NetID)) };
            if (type.IsArray)
            {
                // Arrays and lists get two elements each, each filled separately.
                Array array = Array.CreateInstance(type.GetElementType(), 2);
                for (int i = 0; i < 2; i++) array.SetValue(Fill(type.GetElementType()), i);
                return array;
            }
            if (type.IsGenericType)
            {
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                for (int i = 0; i < 2; i++) list.Add(Fill(type.GetGenericArguments()[0]));
                return list;
            }
            // Any other type is a value type that passed CanFill. Each public field is filled in
            // turn.
            object value = Activator.CreateInstance(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) field.SetValue(value, Fill(field.FieldType));
            return value;
        }

        static void AssertSame(object written, object read, string where)
        {
            // Only the gib fields the bytes carry are compared. The rest of a read gib comes from
            // its prefab.
            if (written is GibStruct a && read is GibStruct b)
            {
                // The fields a gib's bytes carry; the rest comes from its prefab.
                Assert.Equal((a.id, a.position, a.velocity, a.IsFacingEast, a.type, a.netID, a.parentDungeonRoomNetID, a.birthingCreatureNetID),
                             (b.id, b.position, b.velocity, b.IsFacingEast, b.type, b.netID, b.parentDungeonRoomNetID, b.birthingCreatureNetID));
                return;
            }
            if (written is System.Collections.IList writtenList)
            {
                var readList = (System.Collections.IList)read;
                // Counts are compared first, then each element, with its index added to the
                // failure path.
                Assert.True(writtenList.Count == readList.Count, where);
                for (int i = 0; i < writtenList.Count; i++) AssertSame(writtenList[i], readList[i], where + "[" + i + "]");
                return;
            }
            Type type = written.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(NetID) || type == typeof(Vector2))
            {
                // Leaf values are compared with Equals, and a failure names the path, the written
                // value and the read value.
                Assert.True(Equals(written, read), where + ": wrote " + written + ", read " + read);
                return;
            }
            // Other structs are compared field by field, extending the path with each field name.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                AssertSame(field.GetValue(written), field.GetValue(read), where + "." + field.Name);
        }

        [Fact]
        public void RetrievingRelayServers_FromTheDevCommandList_OrNoneWhenTheDownloadFails()
        {
            scene = new OnlineScene();
            GameState_RetrievingRelayServers retrieving = scene.db.gameState_retrievingRelayServers;
            retrieving.pingUpdater = new GameObject("PingUpdater").AddComponent<PingUpdater>();
            var refresh = new Action_NetworkSetup_GetRelayServers();

            // A version that doesn't allow internet games retrieves nothing.
            refresh.ExecuteAction();
            Assert.False(retrieving.IsOnStack);

            // The host list's servers cannot be reached from here: the list stays empty.
            scene.app.version.versionStruct.allowInternetGames = true;
            refresh.ExecuteAction();
            Assert.True(retrieving.IsOnStack);
            // The game state finishes and comes off the stack with no servers known and none
            // pending.
            Assert.True(scene.FramesUntil(() => retrieving.finished, 10), scene.Exceptions);
            Assert.False(retrieving.IsOnStack);
            Assert.Empty(scene.db.KnownRelayServerStructs);
            Assert.Null(scene.network.PendingServerStruct_RelayServer);

            // With UseDevCommandServers, the database's servers are the list; the first of this
            // version becomes the one to host on, and each is pinged.
            scene.app.localSettings.useDevCommandServers = true;
            var otherVersion = new RelayServerStruct { name = "other", address = "127.0.0.1", version = "0.9.0" };
            var thisVersion = new RelayServerStruct { name = "dev", address = "127.0.0.1", version = "1.0.0" };
            scene.db.masterNetworkInfo = new MasterNetworkInfo { relayServerStructs = { otherVersion, thisVersion } };
            refresh.ExecuteAction();
            Assert.True(scene.FramesUntil(() => retrieving.finished, 10), scene.Exceptions);

            Assert.Equal(new[] { otherVersion, thisVersion }, scene.db.KnownRelayServerStructs);
            // Only thisVersion becomes the pending server to host on, while both servers are
            // pinged.
            Assert.Same(thisVersion, scene.network.PendingServerStruct_RelayServer);
            Assert.NotNull(otherVersion.Ping);
            // The ping updater turns itself off once the pings are done.
            Assert.True(scene.FramesUntil(() => thisVersion.Ping.isDone && !retrieving.pingUpdater.enabled), scene.Exceptions);
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void RetrievingInternetGames_LeavesTheListEmptyWhenTheDownloadFails()
        {
            scene = new OnlineScene();
            GameState_RetrievingInternetGameList retrieving = scene.db.gameState_retrievingInternetGameList;
            retrieving.pingUpdater = new GameObject("PingUpdater").AddComponent<PingUpdater>();
            Category_InternetGames category = scene.game.category_internetGames;

            // The game state is on the stack until it finishes. It ends with no heartbeats, so the
            // internet-games category lists nothing.
            new Action_RetrieveInternetGamesList().ExecuteAction();
            Assert.True(retrieving.IsOnStack);
            Assert.True(scene.FramesUntil(() => retrieving.finished, 10), scene.Exceptions);

            Assert.False(retrieving.IsOnStack);
            Assert.Empty(retrieving.gameHeartbeats);
            Assert.Empty(category.Items);
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void AfterLeavingAStartedGame_TheGameOffersToRejoin_AndRejoiningHandshakesWithTheSession()
        {
            scene = new OnlineScene();
            scene.remote = RemotePeer.RelayServer(OnlineScene.FreePort(), scene.network.RelayServerConnectionKey);
            LocalSettings settings = scene.app.localSettings;
            var joinedGame = new GameStruct { gameName = "Old Dungeon", netID = new NetID(NetIDType.Master, 7) };
            var relayServer = new RelayServerStruct { address = "127.0.0.1", port = (ushort)scene.remote.port };
            // dungeonHasBegun = 1 marks the stored game as already started. The settings file is
            // written with the session id 1234.
            settings.currentOnlineGame_heartbeat = new GameHeartbeat(joinedGame, relayServer, "1.0.0", "pw") { dungeonHasBegun = 1 };
            settings.currentOnlineGame_sessionID = 1234;
            settings.WriteIniFileToDisk();
            var systemPlayerDevice = OnlineScene.AddComponent<InputDevice>("Keyboard");
            // The system player is given an input device through its private field.
            typeof(Player).GetField("inputDevice", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(scene.game.systemPlayer, systemPlayerDevice);
            var checker = OnlineScene.AddComponent<RejoinGameChecker>("RejoinGameChecker");

            // Settings written more than 12 minutes ago: no offer.
            System.IO.File.SetLastWriteTimeUtc(settings.IniPath, DateTime.UtcNow.AddMinutes(-13));
            settings.ImportSettingsFromIniFile();
            PlayerLoop.RunFrame();
            Assert.Null(scene.CurrentAlert);

            System.IO.File.SetLastWriteTimeUtc(settings.IniPath, DateTime.UtcNow.AddMinutes(-1));
            settings.ImportSettingsFromIniFile();
            PlayerLoop.RunFrame();
            Assert.Equal(AlertID.RejoinGameChecker, scene.CurrentAlert.id);
            // Once it has shown its alert, the checker switches itself off.
            Assert.False(checker.enabled, scene.Exceptions);

            // Action B of the alert starts the rejoin.
            scene.CurrentAlert.actionB.ExecuteAction();

            Assert.True(scene.FramesUntil(() => scene.relayClient.IsConnectedToServer && scene.remote.received.Count == 1), scene.Exceptions);
            var reader = new NetDataReader(scene.remote.received[0]);
            reader.GetByte();
            // The first message the silent relay receives is the handshake. Its header byte is
            // skipped before it is read.
            var handshake = new NetworkHandshakeStruct(reader);
            Assert.Same(scene.network.clientIntention_connectingToRelayServerAsClient, handshake.clientIntention);
            Assert.Equal(new NetID(NetIDType.Master, 7), handshake.existingGameNetID);
            Assert.Equal(1234, handshake.sessionID);
            Assert.Equal("pw", handshake.password);
            // The rejoin data is used once.
            Assert.True(0 == settings.currentOnlineGame_sessionID, scene.Exceptions);
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void IdlingOnline_WarnsTwiceThenDisconnects()
        {
            scene = new OnlineScene();
            // The "[x]" in the warning text is replaced with the number of minutes.
            scene.SetString("Afk_YouHaveBeenIdleForXMinutes", "Idle for [x] minutes.");
            scene.SetString("Afk_YouHaveBeenDisconnectedDueToInactivity", "Disconnected for idling.");
            scene.HostOnTheRelay();

            // Counted from going online, a moment ago.
            PlayerLoop.RunFrame(238f);
            Assert.Empty(scene.ChatLines);
            PlayerLoop.RunFrame(3f);
            Assert.StartsWith("Idle for 4 minutes.", scene.ChatLines.Single());
            // 241 s more brings the total to 482 s and the 8-minute warning.
            PlayerLoop.RunFrame(241f);
            Assert.StartsWith("Idle for 8 minutes.", scene.ChatLines.Last());
            Assert.True(scene.relayClient.IsConnectedToServer);
            // One more step of 241 s brings the total to 723 s, at which point the client
            // disconnects.
            PlayerLoop.RunFrame(241f);

            Assert.Equal(NetworkClientConnectionState.NotConnected, scene.relayClient.connectionState);
            Assert.True(scene.device.IsOffline);
            // The disconnect alert is queued last, and the relay ends up with no connected peers.
            Assert.Equal("Disconnected for idling.", scene.game._alertBox.pendingAlerts.Last().description);
            Assert.True(scene.FramesUntil(() => scene.relay.ConnectedPeersCount == 0), scene.Exceptions);
            Assert.Equal("", scene.Exceptions);
        }

        [Fact]
        public void StressTest_ExtraClientsJoinTheGameAndSend_UntilTheDeviceGoesOffline()
        {
            scene = new OnlineScene();
            GameStruct game = scene.HostOnTheRelay();
            // Another player of the game, to see what the extra clients send.
            scene.JoinTheHostedGame(game);
            NetworkStressTester.Create();
            NetworkStressTester tester = NetworkStressTester.Global;
            // Two extra clients, applied through the advanced-options callback.
            tester.totalExtraClients = 2;
            tester.OnAdvancedOptionsChanged();

            // Each extra client joins the host's game, then sends.
            Assert.True(scene.FramesUntil(() => scene.remote.received.Count(bytes => bytes[0] == scene.network.message_playerJoinedGame.HeaderByte) == 2
                && scene.remote.received.Count(bytes => bytes.Length == 1 && bytes[0] == scene.network.message_stressTesting.HeaderByte) >= 2), scene.Exceptions);

            new Action_Disconnect(DisconnectReason.Null).ExecuteAction();
            // After the disconnect, only the remote remains on the relay, and the tester has
            // stopped.
            Assert.True(scene.FramesUntil(() => scene.relay.ConnectedPeersCount == 1), scene.Exceptions);
            Assert.False(tester.isRunning);
            Assert.Equal("", scene.Exceptions);
        }
    }
}
