// The relay stand-in as a program. Unity's scene would hold the objects that the game's structs
// look up; here are the few the relay's structs read: the game's version (for the connection
// key), the network's relay intentions and messages, the text fields whose lengths strings are
// read with, and the database entries that a new game and a player's creature are made of. Then
// the relay runs until the process ends.
// Usage: dotnet run --project stubs/RelayServer -- <port> <the game's version, like 1.0.0>
using System;
using System.Threading;
using UnityEngine;
using Tallowmere2;
using RelayStandIn;

if (args.Length < 2)
{
    Console.WriteLine("Usage: dotnet run --project stubs/RelayServer -- <port> <the game's version, like 1.0.0>");
    return 1;
}
int port = int.Parse(args[0]);
string[] version = args[1].Split('.');

App app = App.Global = Add<App>("App");
app.version = Add<Tallowmere2.Version>("Version");
app.version.versionStruct = new VersionStruct { bigNumber = ushort.Parse(version[0]), mediumNumber = ushort.Parse(version[1]), littleNumber = ushort.Parse(version[2]) };

Network network = Network.Global = Add<Network>("Network");
network.customString_gameName = Add<CustomString>("Game Name", MostCharacters);
network.clientIntention_connectingToRelayServerAsHost = Add<NetworkClientIntention_ConnectingToRelayServerAsHost>("As Host");
network.clientIntention_connectingToRelayServerAsHost.id = NetworkClientIntentionID.ConnectingToRelayServerAsHost;
network.clientIntention_connectingToRelayServerAsClient = Add<NetworkClientIntention_ConnectingToRelayServerAsClient>("As Client");
network.clientIntention_connectingToRelayServerAsClient.id = NetworkClientIntentionID.ConnectingToRelayServerAsClient;

Game game = Game.Global = Add<Game>("Game");
game.gameSetup = Add<GameSetup>("GameSetup");
game.gameSetup.newCharacter_customName = Add<CustomString>("Custom Name", MostCharacters);
game.customString_couchCoopPlayerName = Add<CustomString>("Couch Co-op Name", MostCharacters);

// A bare entry for each ID the game defines, for the lookups by ID (none of the game's content):
// a new game takes the first game mode and difficulty, and a player's creature the body and class
// its handshake names.
Database db = Database.Global = Add<Database>("Database");
foreach (GameModeID id in Enum.GetValues<GameModeID>())
{
    if (id != GameModeID.Null) db.gameModes.Add(Add<GameMode>(id.ToString(), entry => entry.id = id));
}
foreach (DifficultyModeID id in Enum.GetValues<DifficultyModeID>())
{
    if (id != DifficultyModeID.Null) db.difficultyModes.Add(Add<DifficultyMode>(id.ToString(), entry => entry.id = id));
}
foreach (CreatureBodyID id in Enum.GetValues<CreatureBodyID>())
{
    if (id != CreatureBodyID.Null) db.dict_creatureBodies[id] = Add<CreatureBody>(id.ToString(), entry => entry.id = id);
}
foreach (CharacterClassID id in Enum.GetValues<CharacterClassID>())
{
    if (id != CharacterClassID.Null) db.dict_characterClasses[id] = Add<CharacterClass>(id.ToString(), entry => entry.id = id);
}
db.dict_creaturePrefabs.Add(CreaturePrefabID.Custom, Add<CreaturePrefab>("Custom Creature Prefab", prefab => prefab.id = CreaturePrefabID.Custom));
db.faction_light = Add<Faction_Light>("Faction_Light", faction => faction.id = FactionID.Light);

var relay = new Relay();
if (!relay.Start(port))
{
    Console.WriteLine("Could not listen on 127.0.0.1:" + port);
    return 1;
}
Console.WriteLine("Relay stand-in listening on 127.0.0.1:" + port + " for version " + args[1]);
while (true)
{
    relay.PollEvents();
    Thread.Sleep(15);
}

// The relay reads what a client wrote, however long, and writes it back unchanged.
static void MostCharacters(CustomString field) => field.maxLength = ushort.MaxValue;

// Inactive: the objects are only looked up, none of them runs.
static T Add<T>(string name, Action<T> set = null) where T : Component
{
    var gameObject = new GameObject(name);
    gameObject.SetActive(false);
    T component = gameObject.AddComponent<T>();
    set?.Invoke(component);
    return component;
}
