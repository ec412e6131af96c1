/*
 * Holds the whole state of one dungeon run and turns it into bytes and back. That state covers the
 * game and difficulty modes, five seed factories, room parameters by room number, the NetID
 * database of every struct, blessings, kitten shelves, offerings, curses, world events, enemy
 * level-up bookkeeping, version stamps and a screenshot. The state is written as tagged fields:
 * each field starts with a header byte, and a final 255 byte closes the record. Save files and
 * network messages both go through AddBytesToWriter and the reading constructor. Room creation
 * runs in a set order. CreateRoomStructIfNeeded adds room sequences through
 * InsertNewRoomNumbersAndRoomParams until the wanted room number has parameters, then builds that
 * room's struct in the NetID database. Several properties read the database on each call to report
 * party totals, averages and run statistics.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2 {
/// <summary>
/// Only the tag values below are fixed; the order in which fields are written can change freely,
/// because the reader dispatches on each tag as it comes.
/// </summary>
[System.Serializable]
public class GameStruct : NetworkedTallowClass, INetworkMessageStruct
{
    //Constants
    public const byte TotalKittenShelves = 9;

    //Important header bytes - NEVER CHANGE ANY NUMBERS/VALUES ONCE THE GAME HAS BEEN RELEASED - IT WILL ONLY BREAK COMPATIBILITY WITH OLDER VERSIONS!
    private const byte HeaderByte_GameModeID = 1;
    private const byte HeaderByte_DifficultyModeID = 2;
    private const byte HeaderByte_SeedFactory_RoomCreation = 3;
    private const byte HeaderByte_SeedFactory_InventoryItemNames = 4;
    private const byte HeaderByte_CurrentDungeonRoomNetID = 5;
    /// <summary>
    /// The reader still accepts this tag and reads a Stopwatch only to move past its bytes.
    /// AddBytesToWriter never writes it, and TotalSecondsPlayed is summed from the room stopwatches
    /// instead.
    /// </summary>
    private const byte HeaderByte_TotalSecondsPlayedStopwatch = 6;
    private const byte HeaderByte_TimestampCreated = 7;
    private const byte HeaderByte_TimestampLastSaved = 8;
    private const byte HeaderByte_NetIDDatabase = 9;
    private const byte HeaderByte_HostPlayerNetID = 10;
    private const byte HeaderByte_PlayerLimit = 11;
    private const byte HeaderByte_Permadeath = 12;
    private const byte HeaderByte_RoomParamSequence = 14; //make sure to bump up the value of whatever byte comes after this
    private const byte HeaderByte_GameName = 15;
    private const byte HeaderByte_SavefileID = 16;
    private const byte HeaderByte_ScreenshotData = 17;
    /// <summary>
    /// The reader accepts this tag but reads no payload after it, and AddBytesToWriter never writes
    /// it.
    /// </summary>
    private const byte HeaderByte_IntermissionResults = 18;
    private const byte HeaderByte_RoomNumbersToMakeEnemiesGrowStronger = 19;
    private const byte HeaderByte_GameStructVersion = 20;
    private const byte HeaderByte_GameSetupMode = 21;
    private const byte HeaderByte_SeedFactory_LevelUpEnemies = 22;
    private const byte HeaderByte_LevelUpEnemyResults = 23;
    private const byte HeaderByte_HighestPlayerCreatureLevel = 24;
    private const byte HeaderByte_RoomNumberEnemiesLastLeveledUpIn = 25;
    private const byte HeaderByte_HighestRoomNumberReached = 26;
    private const byte HeaderByte_NetID = 27;
    private const byte HeaderByte_NumberOfTimesEnemiesHaveLeveledUp = 28;
    private const byte HeaderByte_RoomSequencesAdded = 29;
    private const byte HeaderByte_VersionDetails = 30;
    private const byte HeaderByte_AcquiredBlessings = 31;
    private const byte HeaderByte_WorldEvents = 32;
    private const byte HeaderByte_SeedFactory_ItemRolling = 33;
    private const byte HeaderByte_Journal_HealsFromTallowmere = 34;
    private const byte HeaderByte_KittenShelfStructs = 35;
    private const byte HeaderByte_OfferingStructs = 36;
    private const byte HeaderByte_SpawnedBlessings = 37;
    /// <summary>
    /// This is a flag tag with no payload: it is written only when isForDemo is true, and reading
    /// it sets isForDemo to true.
    /// </summary>
    private const byte HeaderByte_IsForDemo = 38;
    private const byte HeaderByte_SeedFactory_PlayerCreatureCreation = 39;

    [Header("Game Struct")]
    public ushort gameStructVersion;
    /// <summary>
    /// Only the reading constructor sets this, and only when it reaches the closing 255 byte. A
    /// struct built with the default constructor, or read from bytes that end without 255, keeps it
    /// false.
    /// </summary>
    public bool hasBeenSet; //used for determining if this gameStruct has been instantiated properly
    public string gameName;
    public GameMode gameMode;
    public DifficultyMode difficultyMode;

    [Header("Version Details")]
    public ushort version_bigNumber;
    public ushort version_mediumNumber;
    public ushort version_littleNumber;
    /// <summary>
    /// The writer and reader both cap this string at 3 characters.
    /// </summary>
    public string version_letter;

    /// <summary>
    /// A ushortValue of 0 means no current room. CurrentDungeonRoomStruct then returns null, and
    /// AddBytesToWriter leaves the tag out.
    /// </summary>
    NetID _currentDungeonRoomNetID;

    [Header("Time/Dates")]
    public int timestamp_created;
    public int timestamp_lastSaved;                         //set automatically whenever the game saves
    public NetID hostPlayerNetID;

    [Header("SavefileID")]
    public byte savefileID = 0; //0 means that it doesn't have a savefile .. this will happen on quick starts

    [Header("Screenshot Data")]
    public int screenshotWidth;
    public int screenshotHeight;
    public byte[] screenshotBytes;

    [Header("Game Setup Mode")]
    public GameSetupMode gameSetupMode;

    /// <summary>
    /// This is the backing field for HighestRoomNumberReached. The reading constructor and
    /// TotalRoomsCleared use it directly, so loading a save never runs the leaderboard code in the
    /// property setter.
    /// </summary>
    [SerializeField] private ushort highestRoomNumberReached = 0;

    public ushort numberOfTimesEnemiesHaveLeveledUp = 0;

    [Header("Journal Help")]
    public ushort healsFromTallowmere = 0;

    [Header("Is For Demo")]
    public bool isForDemo;

    /// <summary>
    /// Filled on first use by CursePrefabsAvailableForRolling and shrunk by AddCurse. It is never
    /// serialized; after a load, AcceptOffering rebuilds it by calling AddCurse again.
    /// </summary>
    List<Curse> _cursePrefabsAvailableForRolling;

    //Overrides
    public NetID CurrentDungeonRoomNetID {
        get { return _currentDungeonRoomNetID; }
        set { _currentDungeonRoomNetID = value; }
    }
    /// <summary>
    /// Every set may submit a speedrun entry, even a set to the same value.
    /// CreateRoomStructIfNeeded assigns through this property only when the new room number is
    /// higher than the stored one.
    /// </summary>
    public ushort HighestRoomNumberReached
    {
        get { return highestRoomNumberReached; }
        set
        {
            highestRoomNumberReached = value;

            // Submission needs all of the following: a room past 0, a platform with leaderboards,
            // no active cheats, and a room number that the first submitter accepts as
            // speedrun-eligible. When all hold, every submitter receives the entry.
            if (highestRoomNumberReached > 0 && platform.UsesLeaderboards
                                && game.CheatsAreActive == false
                                && platform.leaderboardEntrySubmitters[0].RoomNumberReachedIsEligibleForSpeedrunLeaderboards(highestRoomNumberReached))
            {
                // The time is the sum of all room stopwatches, rounded down to whole seconds;
                // 125.9 seconds is submitted as 125.
                int seconds = Mathf.FloorToInt(TotalSecondsPlayed);
                foreach (LeaderboardEntrySubmitter submitter in platform.leaderboardEntrySubmitters)
                {
                     submitter.SubmitSpeedrunEntry(highestRoomNumberReached, seconds);
                }
            }
        }
    }
    /// <summary>
    /// Checks acquiredBlessings by ID with a linear scan. BlessingID.Null always gives false, even
    /// if a Null-ID blessing were in the list.
    /// </summary>
    public bool PlayersHaveReceivedBlessing(BlessingID blessingID) {
        if (blessingID != BlessingID.Null) {
            foreach (Blessing blessing in acquiredBlessings) {
                if (blessing.ID == blessingID) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the live dictionary, not a copy. Entries added through it skip both the
    /// OnAddedToGameStruct call and the network send that SetWorldEvent performs.
    /// </summary>
    public System.Collections.Generic.Dictionary<WorldEventID, WorldEvent> WorldEvents_ReadOnly {
        get { return dict_worldEvents; }
    }
    /// <summary>
    /// Maps each kitten tag to its shelf slot. Kittens 01–04 take the odd slots 1, 3, 5 and 7;
    /// kittens 05–09 take the even slots 0, 2, 4, 6 and 8. For example, Kitten06 reads slot 2.
    /// </summary>
    public KittenShelfStruct GetKittenShelfStruct(TagID kittenTagID) {
        byte kittenShelfStructArrayIndex;
        switch (kittenTagID) {
            case TagID.Kitten01: kittenShelfStructArrayIndex = 1; break;
            case TagID.Kitten02: kittenShelfStructArrayIndex = 3; break;
            case TagID.Kitten03: kittenShelfStructArrayIndex = 5; break;
            case TagID.Kitten04: kittenShelfStructArrayIndex = 7; break;
            case TagID.Kitten05: kittenShelfStructArrayIndex = 0; break;
            case TagID.Kitten06: kittenShelfStructArrayIndex = 2; break;
            case TagID.Kitten07: kittenShelfStructArrayIndex = 4; break;
            case TagID.Kitten08: kittenShelfStructArrayIndex = 6; break;
            case TagID.Kitten09: kittenShelfStructArrayIndex = 8; break;
            // For any other tag this returns the default KittenShelfStruct instead of indexing the
            // array.
            default: return default;
        }
        return kittenShelfStructs[kittenShelfStructArrayIndex];
    }

    //Variables
    #region

    //online stuff
    public List<NetworkClientStruct> networkClientStructs = new List<NetworkClientStruct>();
    public string password = "";
    /// <summary>
    /// IsFull compares the number of player structs against this limit. It is written under
    /// HeaderByte_PlayerLimit every time.
    /// </summary>
    public byte playerLimit = 4;

    //gamemode stuff
    public Boolean permadeath = new Boolean(false);
    /// <summary>
    /// InsertNewRoomNumbersAndRoomParams adds keys using the current Count as the next room number.
    /// Keys added that way therefore run from 0 with no gaps.
    /// </summary>
    public Dictionary<ushort, DungeonRoomParams> dict_roomNumbers_roomParams = new Dictionary<ushort, DungeonRoomParams>();

    //Structs & NetID
    public NetIDDatabase netIDDatabase = new NetIDDatabase();

    //seeds
    [Header("Seeds")]
    public SeedFactory seedFactory_roomCreation = new SeedFactory();
    /// <summary>
    /// All five factories are seeded with the same setup string in InitSeedFactories. Each one is
    /// serialized under its own header, so it is restored independently on load.
    /// </summary>
    public SeedFactory seedFactory_inventoryItemNames = new SeedFactory();
    public SeedFactory seedFactory_levelUpEnemies = new SeedFactory();
    public SeedFactory seedFactory_itemRolling = new SeedFactory();
    public SeedFactory seedFactory_playerCreatureCreation = new SeedFactory();

    //player ready stuff - relay server
    [Header("RelayServer Stuff - Assigned @ Runtime")]
    public List<NetID> playersThatAreReady = new List<NetID>(); //important - remove elements after loading a new room

    //level up enemies...
    [Header("Room Numbers to make Enemies Grow Stronger")]
    public List<ushort> roomNumbersToMakeEnemiesGrowStronger = new List<ushort>();

    //level up enemy results & general enemy leveling up
    [Header("Level Up Enemy Results & General Enemy Leveling Up")]
    public List<EnemyLevelUpResult> enemyLevelUpResults = new List<EnemyLevelUpResult>();
    public ushort highestPlayerCreatureLevel = 1; //any enemies spawned in rooms *after* this room will LevelUp() as soon as they're spawned & a new level up thing gets rolled
    public ushort roomNumberEnemiesLastLeveledUpIn = 1; //dictacts whether or not we should regenerate a rng list of enemy level ups

    //room sequences
    [Header("Room Sequences")]
    public List<DungeonRoomSequence> roomSequencesAdded = new List<DungeonRoomSequence>();

    [Header("Blessings")]
    public List<BlessingID> spawnedBlessings = new List<BlessingID>();
    /// <summary>
    /// ReceiveBlessing adds an entry only if it is not already present, and marks the nine-kitten
    /// task once Count reaches exactly 9. On load, IDs that db.GetBlessing cannot resolve are
    /// dropped.
    /// </summary>
    public List<Blessing> acquiredBlessings = new List<Blessing>();

    [Header("World Events")]
    Dictionary<WorldEventID, WorldEvent> dict_worldEvents = new Dictionary<WorldEventID, WorldEvent>();

    [Header("KittenShelfStructs")]
    public KittenShelfStruct[] kittenShelfStructs = new KittenShelfStruct[TotalKittenShelves];

    //online cutscene stuff
    [Header("Online Cutscene Stuff")]
    public List<NetID> playerNetIDsThatWantToSkipCutscene = new List<NetID>();

    //offerings & curses
    [Header("Offering Structs")]
    List<OfferingStruct> offeringStructs = new List<OfferingStruct>();
    /// <summary>
    /// Rebuilt from offeringStructs by AcceptOffering, both during play and while loading. This
    /// list itself is not serialized.
    /// </summary>
    public List<OfferingEffect> offeringEffects = new List<OfferingEffect>();
    List<Curse> curses = new List<Curse>();
    /// <summary>
    /// Mirrors the IDs in curses, so AddCurse and CurseHasBeenAdded can check for duplicates
    /// without scanning the list.
    /// </summary>
    HashSet<CurseID> hashSet_curseIDs = new HashSet<CurseID>();
    #endregion

    //Methods
    #region
    public GameStruct() :base() {
        // Points the initial NetIDDatabase back at this struct. The reading constructor calls Init
        // too, before any database is read from the bytes.
        Init();
    }

    /// <summary>
    /// Wraps the reading constructor. Any exception raised while reading, for example from a
    /// truncated buffer or an unknown mode ID, is logged as a warning and turned into a null
    /// result, so callers must check for null.
    /// </summary>
    public static GameStruct NewFromUncompressedBytes(byte[] bytes) {
        NetDataReader reader = new NetDataReader(bytes);
        try {
            return new GameStruct(reader);
        }
        catch (System.Exception e) {
            Debug.LogWarning("WARNING: GameStruct.NewFromUncompressedBytes: Failed to create new GameStruct from reader. Exception: " + e);
            return null;
        }
    }

    /// <summary>
    /// Pairs every player body with every player body and tells Physics2D to ignore collisions
    /// between all of their colliders. Player creatures therefore pass through one another. Each
    /// shield is also told to ignore player collisions.
    /// </summary>
    public void MakePlayerCollidersIgnorePlayerCollisions()
    {
        var tmp_kvps_playerStructs = netIDDatabase.playerStructs;
        // With fewer than two players there is no pair to set up. Note that this early return also
        // skips the shield call for a lone player.
        if(tmp_kvps_playerStructs.Count < 2)
        {
            return;
        }

        foreach (KeyValuePair<NetID, PlayerStruct> creAPlayerStructKVP in tmp_kvps_playerStructs)
        {
            var kvpA_playerStruct = creAPlayerStructKVP.Value;
            CreatureStruct creAStruct = kvpA_playerStruct.CreatureStruct;
            if(creAStruct == null) {
                continue;
            }

            var creA_creature = creAStruct.creature;
            if(creA_creature == null) {
                continue;
            }
            // The shield call comes before the body check, so a creature without a body still has
            // its shield set.
            creA_creature.instantiatedShield?.IgnorePlayerCollisions(true);
            var creA_creatureBody = creA_creature.body;
            if(creA_creatureBody == null) {
                continue;
            }

            // The inner loop also visits creature A itself, so colliders within the same body are
            // paired too, and each pair of players is handled once from each side.
            foreach (KeyValuePair<NetID, PlayerStruct> creBPlayerStructKVP in tmp_kvps_playerStructs)
            {
                var kvpB_playerStruct = creBPlayerStructKVP.Value;
                var creBStruct = kvpB_playerStruct.CreatureStruct;
                if(creBStruct == null) {
                    continue;
                }
                Creature creB_creature = creBStruct.creature;
                // The cast to System.Object compares plain references, so any overloaded ==
                // operator on Creature is not used for this null check.
                if(((System.Object)creB_creature) == null) {
                    continue;
                }
                var creB_creatureBody = creB_creature.body;
                if(creB_creatureBody == null) {
                    continue;
                }

                //Tell all colliders from both bodies to ignore one another
                foreach (var colliderA in creA_creatureBody.CreatureColliders)
                {
                    var colliderAScript = colliderA.thisCollider;

                    foreach (var colliderB in creB_creatureBody.CreatureColliders)
                    {
                        var colliderBScript = colliderB.thisCollider;

                        // With 3 colliders on body A and 2 on body B, this runs 6 times for that
                        // pair.
                        Physics2D.IgnoreCollision(colliderAScript, colliderBScript);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Counts the shelves whose state is Styled, which ReceiveBlessing sets when a kitten's
    /// blessing arrives. The result ranges from 0 to 9.
    /// </summary>
    public byte TotalKittensRescued {
        get {
            byte rescued = 0;
            foreach (KittenShelfStruct kittenShelfStruct in kittenShelfStructs) {
                if (kittenShelfStruct.shelfState == KittenShelfState.Styled) {
                    rescued++;
                }
            }
            return rescued;
        }
    }
    /// <summary>
    /// Builds a rich-text line sized 15, with a colour and a localized phrase. Grey means no save
    /// this session; otherwise the colour and phrase depend on the seconds since
    /// timestamp_lastSaved.
    /// </summary>
    public string GameWasSavedHowLongAgoSentence
    {
        get {
            StringBuilder sb = new StringBuilder("<size=15>");
            if(game.gameHasBeenSavedThisSession) {
                int totalSecondsSinceLastSaved = App.GetUnixTimestamp() - timestamp_lastSaved;
                // Up to 300 seconds (five minutes) the line is green; after that it is orange.
                sb.Add(totalSecondsSinceLastSaved <= 300 ? "<color=#04b800>" : "<color=#ff6600>"); //green color or orange color

                if(totalSecondsSinceLastSaved <= 15) {
                    sb.Add(GetString("Save_GameWasSavedAFewSecondsAgo"));
                }
                else if(totalSecondsSinceLastSaved < 60) {
                    sb.Add(GetString("Save_GameWasSavedLessThanAMinuteAgo"));
                }
                else if(totalSecondsSinceLastSaved < 120) {
                    sb.Add(GetString("Save_GameWasSaved1MinuteAgo"));
                }
                else {
                    // Past two minutes, whole minutes are shown: 450 seconds gives 7, which
                    // replaces "[x]".
                    int minutes = Mathf.FloorToInt(totalSecondsSinceLastSaved / 60f);
                    sb.Add(GetString("Save_GameWasSavedXMinutesAgo")).Replace("[x]", minutes);
                }
            }
            else {
                sb.Add("<color=#777777>").Add(GetString("Save_GameHasNotBeenSavedThisSession"));
            }
            // One closing colour tag is enough, because each branch opens exactly one colour tag.
            return sb.AddClosingColorTag().Add("</size>").ToString();
        }
    }

    //Prefab values - overall averages
    public byte AverageLuckForParty {
        get {
            // With exactly one player, that player's luck is returned as it is, without the 100
            // cap used below.
            if(netIDDatabase.playerStructs.Count == 1) {
                var playerStruct = netIDDatabase.GetFirstPlayerStruct();
                var creatureStruct = playerStruct.CreatureStruct;
                if(creatureStruct == null) {
                    return 0;
                }
                return creatureStruct.AlterantTracker.coreAttribute_luck.amount;
            }

            int playerCreatureStructTotal = 0;
            int amountTotal = 0;

            foreach (var playerStructKVP in netIDDatabase.playerStructs)
            {
                var playerStruct = playerStructKVP.Value;
                var creatureStruct = playerStruct.CreatureStruct;
                if(creatureStruct != null)
                {
                    playerCreatureStructTotal++;
                    amountTotal += creatureStruct.AlterantTracker.coreAttribute_luck.amount;
                }
            }

            // With several players, the average counts only players that have a creature struct.
            // It is capped at 100, and the cast to byte drops the fraction, so luck values of 33
            // and 34 give 33.
            float average = (float)amountTotal / (float)playerCreatureStructTotal;
            if(average > 100) {
                average = 100;
            }

            return (byte)average;
        }
    }
    public byte AverageHeartFindForParty
    {
        get {
            // Same shape as AverageLuckForParty, using heartFind chance: a lone player's value is
            // returned uncapped, and a party average is capped at 100 and truncated.
            if(netIDDatabase.playerStructs.Count == 1) {
                var playerStruct = netIDDatabase.GetFirstPlayerStruct();
                var creatureStruct = playerStruct.CreatureStruct;
                if(creatureStruct == null) {
                    return 0;
                }
                return creatureStruct.AlterantTracker.coreAttribute_heartFind.chance;
            }

            int playerCreatureStructTotal = 0;
            int chanceTotal = 0;

            foreach (var playerStructKVP in netIDDatabase.playerStructs)
            {
                var playerStruct = playerStructKVP.Value;
                var creatureStruct = playerStruct.CreatureStruct;
                if(creatureStruct != null)
                {
                    playerCreatureStructTotal++;
                    chanceTotal += creatureStruct.AlterantTracker.coreAttribute_heartFind.chance;
                }
            }

            float average = (float)chanceTotal / (float)playerCreatureStructTotal;
            if(average > 100) {
                average = 100;
            }

            return (byte)average;
        }
    }
    /// <summary>
    /// Returns the highest creature level among players that have a creature struct, or 0 when
    /// there are none.
    /// </summary>
    public ushort HighestCharacterLevel
    {
        get {
            ushort highestCharacterLevel = 0;

            foreach (var playerStructKVP in netIDDatabase.playerStructs)
            {
                var playerStruct = playerStructKVP.Value;
                var creatureStruct = playerStruct.CreatureStruct;
                if(creatureStruct != null) {
                    ushort charLevel = creatureStruct.level;
                    if(charLevel > highestCharacterLevel) {
                        highestCharacterLevel = charLevel;
                    }
                }
            }

            return highestCharacterLevel;
        }
    }
    /// <summary>
    /// Adds a blessing once, queues alterant rebuilds for every player creature, then either
    /// rebuilds Dark-faction creatures in the current room or logs the rescue and heals the party.
    /// It then marks the matching kitten shelf as Styled. If the blessing was already held, the
    /// method returns at once and modifiedShelfStruct stays KittenShelfStruct.empty; it also stays
    /// empty when no shelf carries this blessing ID.
    /// </summary>
    public void ReceiveBlessing(Blessing blessing, out KittenShelfStruct modifiedShelfStruct)
    {
        modifiedShelfStruct = KittenShelfStruct.empty;

        //Steps:
        //bail out if this blessing has already been receieved
        if(acquiredBlessings.Contains(blessing)) {
            return;
        }
        //add the receieved blessing, then queue alterant rebuilding for all player creatures
        acquiredBlessings.Add(blessing);
        foreach (var kvp in netIDDatabase.playerStructs)
        {
            var playerStruct = kvp.Value;
            playerStruct.CreatureStruct?.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty); //note: this won't do anything if they don't need it
        }

        //if the blessing should be applied to enemy creatures...
        if(blessing.ShouldBeAddedToEnemyCreatures)
        {
            // Only creatures in the current room are queued for a rebuild, and only those of a
            // Dark faction.
            var creatureStructs = netIDDatabase.GetCreatureStructsForDungeonRoom(_currentDungeonRoomNetID);
            foreach (CreatureStruct csInRoom in creatureStructs)
            {
                if(csInRoom.faction.IsDark) {
                    csInRoom.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
                }
            }
        }
        //otherwise, it must have been rescued; residually, heal all players
        else
        {
            // The rescue action is logged only when the device is offline.
            if (device.IsOffline) {
                session.LogAction(SessionActionID.RescuedKitten);
            }

            if(blessing.HealPartyOnReceivedBlessing) {
                bool tiedToWorldEvent = false;
                bool healReviveds = true;
                // The heal is issued with the first active human player's creature as its source,
                // so at least one active human player must exist when the blessing arrives.
                Action_HealAllPlayerCreatures.ExecuteAction_Global(game.activeHumanPlayers[0].creature, tiedToWorldEvent, healReviveds);
            }
        }

        //rewrite kittenShelfStructs to make rescued kitten's alterant tracker have the wanted Blessing's alteration in there
        for(sbyte kittenShelfStructArrayIndex = 0; kittenShelfStructArrayIndex < 9; kittenShelfStructArrayIndex++)
        {
            KittenShelfStruct kittenShelfStruct = kittenShelfStructs[kittenShelfStructArrayIndex];
            if(kittenShelfStruct.blessingID == blessing.ID)
            {
                // The shelf is changed on a local copy and written back into the array, so the
                // change reaches the stored element even if KittenShelfStruct is a value type.
                // Only the first shelf with a matching blessing ID is changed.
                kittenShelfStruct.leftToRightIndex = kittenShelfStructArrayIndex;
                kittenShelfStruct.shelfState = KittenShelfState.Styled;
                kittenShelfStructs[kittenShelfStructArrayIndex] = kittenShelfStruct;

                // Fetches the kitten's creature struct for this slot and gives it the kitten style
                // listed in the locked-area profile for the blessing.
                CreatureStruct kittenStruct = kittenShelfStruct.GetKittenStruct((byte)kittenShelfStructArrayIndex, netIDDatabase);

                LockedAreaProfile lockedAreaProfile = db.GetLockedAreaProfile(blessing.ID);
                kittenStruct.kittenStyle = lockedAreaProfile.kittenStyle;

                modifiedShelfStruct = kittenShelfStruct;
                break;
            }
        }

        // The check is for exactly 9, so the task fires on the call that takes the count from 8 to
        // 9, not on later blessings.
        if(acquiredBlessings.Count == 9) {
            game.account.OnPerformedOneOffTask(TaskID.OneOff_Rescue9Kittens);
        }

        // Flags the blessing menu so it refreshes with the new list.
        canvasMenu.blessingContainer.isDirty = true;
    }
    /// <summary>
    /// Scans every room's parameters for the lowest room number whose sequence has the given ID. It
    /// expects at least one room of that sequence to exist. With none, the lookup uses key 65535,
    /// and the dictionary indexer throws if that key is absent.
    /// </summary>
    public DungeonRoomParams GetFirstDungeonRoomParamsForSequence(DungeonRoomSequenceID sequenceID) {
        ushort lowestRoomNumber = 65535;
        foreach (var kvpRoomNumberRoomParams in dict_roomNumbers_roomParams)
        {
            var roomParams = kvpRoomNumberRoomParams.Value;

            var roomSequence = roomParams.roomSequence;
            if(roomSequence != null && roomSequence.id == sequenceID)
            {
                ushort roomNumber = kvpRoomNumberRoomParams.Key;
                if(roomNumber < lowestRoomNumber) {
                    lowestRoomNumber = roomNumber;
                }
            }
        }

        return dict_roomNumbers_roomParams[lowestRoomNumber];
    }
    public void ResetOnlineCutsceneInfo() {
        playerNetIDsThatWantToSkipCutscene.Clear();
    }
    public int TotalPlayers {
        get {
            return netIDDatabase.playerStructs.Count;
        }
    }
    public void ClearEnemyLevelUpResults() {
        enemyLevelUpResults.Clear();
    }
    public void ClearRoomNumbersToMakeEnemiesGrowStronger() {
        roomNumbersToMakeEnemiesGrowStronger.Clear();
    }
    /// <summary>
    /// A save made for the demo only matches a demo app, and a full save only a full app. Beyond
    /// that the struct versions must be equal, except that a version 6 save loads in version 7 and
    /// a version 7 save in version 8. A version 6 save in version 8 does not match.
    /// </summary>
    public bool IsCompatibleWithVersion(Version currentVersion) {
        if (isForDemo != app.isDemo) {
            return false;
        }

        ushort appStructVersion = currentVersion.versionStruct.gameStructVersion;

        if (gameStructVersion == 6 && appStructVersion == 7) {
            return true;
        }
        if (gameStructVersion == 7 && appStructVersion == 8) {
            return true;
        }

        return gameStructVersion == appStructVersion;
    }
    public bool DungeonHasBegun => HighestRoomNumberReached > 0;
    /// <summary>
    /// Stops the current room's stopwatch, returns speech bubbles to the pool and pops the
    /// restrictive conversation state. CurrentDungeonRoomStruct must not be null when this runs.
    /// </summary>
    public void OnAllPlayersDied()
    {
        CurrentDungeonRoomStruct.stopwatch.StopStopwatch();
        game.speechBubbleCanvas.ReturnSpeechBubblesToPool();
        db2.gameState_performingConversation_restrictive.RemoveFromStack(); //this will end a conversation
    }
    /// <summary>
    /// Adds up the current tick of every room's stopwatch, so time spent in each room counts once,
    /// including rooms that were revisited.
    /// </summary>
    public float TotalSecondsPlayed {
        get {
            float seconds = 0;
            foreach (var kvpNetIDDungeonStruct in netIDDatabase.dungeonRoomStructs)
            {
                var dungeonRoomStruct = kvpNetIDDungeonStruct.Value;
                seconds += dungeonRoomStruct.stopwatch.CurrentTick;
            }

            return seconds;
        }
    }
    /// <summary>
    /// The rooms cleared are one fewer than the highest room reached: reaching room 12 gives 11,
    /// and 0 stays 0.
    /// </summary>
    public ushort TotalRoomsCleared {
        get {
            if(highestRoomNumberReached == 0) {
                return 0;
            }
            ushort roomsCleared = (ushort)(highestRoomNumberReached - 1);
            if(roomsCleared < 0 || roomsCleared == 65535) {
                roomsCleared = 0;
            }
            return roomsCleared;
        }
    }
    /// <summary>
    /// Takes the largest per-player journal count rather than the sum. Two players with 40 and 55
    /// kills give 55.
    /// </summary>
    public uint TotalEnemiesSlain
    {
        get {
            uint enemiesSlain = 0;
            foreach (var kvpPlayerStruct in netIDDatabase.playerStructs)
            {
                var playerStruct = kvpPlayerStruct.Value;

                var creatureStruct = playerStruct.CreatureStruct;
                var journal = creatureStruct?.Journal;

                if(journal != null)
                {
                    uint test = journal.TotalEnemiesSlain;
                    if(test > enemiesSlain) {
                        enemiesSlain = test;
                    }
                }
            }

            return enemiesSlain;
        }
    }

    /// <summary>
    /// Sums the per-room journal counters across every room struct in the database.
    /// </summary>
    public uint TotalEnemiesSpawned {
        get {
            uint totalEnemiesSpawned = 0;

            foreach (var kvpNetIDRoomStruct in netIDDatabase.dungeonRoomStructs)
            {
                var roomStruct = kvpNetIDRoomStruct.Value;
                totalEnemiesSpawned += roomStruct.journal_enemiesSpawned;
            }

            return totalEnemiesSpawned;
        }
    }
    public uint TotalSoulsSpawned {
        get {
            uint totalSoulsSpawned = 0;

            foreach (var kvpNetIDRoomStruct in netIDDatabase.dungeonRoomStructs)
            {
                var roomStruct = kvpNetIDRoomStruct.Value;
                totalSoulsSpawned += roomStruct.journal_soulsSpawned;
            }

            return totalSoulsSpawned;
        }
    }

    /// <summary>
    /// Queues alterant rebuilds only for creatures whose currentHealth is 0 or uint.MaxValue. Every
    /// other creature is left alone.
    /// </summary>
    public void RecalculateCreatureAlterants() {
        foreach (var creatureStructKVP in netIDDatabase.creatureStructs)
        {
            var creatureStruct = creatureStructKVP.Value;
            if(creatureStruct.currentHealth == 0 || creatureStruct.currentHealth == uint.MaxValue) {
                creatureStruct.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
            }
        }
    }
    #region Leveling Up

    /// <summary>
    /// Level-ups happen only when entering a new room past 5 whose number ends in 1 or 6 (11, 16,
    /// 21...), and only if at least one pending entry in roomNumbersToMakeEnemiesGrowStronger is at
    /// or below that room. Revisiting a lower room never qualifies.
    /// </summary>
    public bool NeedsToLevelUpEnemyCreaturesBeforeLoadingRoomNumber(ushort roomNumber)
    {
        if(roomNumber <= 5 ||
           roomNumber < highestRoomNumberReached ||
           roomNumbersToMakeEnemiesGrowStronger.Count == 0)
        {
            return false;
        }

        // For example, with a pending entry of 8: room 9 ends in 9 and gives false, while room 11
        // ends in 1, and 8 ≤ 11, so it gives true.
        int lastDigit = roomNumber % 10;

        if(lastDigit == 1 || lastDigit == 6)
        {
            foreach (var leveledUpEnemyRoomNumber in roomNumbersToMakeEnemiesGrowStronger)
            {
                if(leveledUpEnemyRoomNumber <= roomNumber) {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Each time a player reaches a level higher than any player before, the room after the highest
    /// room reached becomes pending. If the highest room is 7, room 8 is added, and
    /// NeedsToLevelUpEnemyCreaturesBeforeLoadingRoomNumber acts on it from room 11.
    /// </summary>
    public void OnPlayerCreatureLeveledUp(CreatureStruct creatureStruct)
    {
        if(creatureStruct.level > highestPlayerCreatureLevel)
        {
            highestPlayerCreatureLevel = creatureStruct.level;

            //enemies need to level up when entering next dungeon...
            ushort roomNumber = (ushort)(highestRoomNumberReached + 1);
            roomNumbersToMakeEnemiesGrowStronger.Add(roomNumber);
        }
    }
    /// <summary>
    /// Runs one level-up round for each pending entry at or below roomNumber. Each round adds
    /// results for every enemy prefab that can level up and every trap prefab. The handled entries
    /// are then removed. For example, pending [8, 9, 14] at room 11 gives two rounds and leaves
    /// [14].
    /// </summary>
    public void LevelUpEnemies(ushort roomNumber)
    {
        //Generate enemy level up results
        int levelUpsUsed = 0;
        foreach (ushort roomNumberToMakeEnemiesGrowStronger in roomNumbersToMakeEnemiesGrowStronger)
        {
            if(roomNumberToMakeEnemiesGrowStronger <= roomNumber) {
                levelUpsUsed++;
            }
        }

        // Within a round, results are added in database order, creatures first and then traps.
        // Each result is given the shared seedFactory_levelUpEnemies.
        for(int i = 0; i < levelUpsUsed; i++) {

            //Process for each enemy creature prefab
            foreach (CreaturePrefab creaturePrefab in db.creaturePrefabs)
            {
                if(creaturePrefab.IsEnemyThatCanLevelUp)
                {
                    EnemyLevelUpResult enemyLevelUpResult = new EnemyLevelUpResult(creaturePrefab.id, seedFactory_levelUpEnemies);
                    enemyLevelUpResults.Add(enemyLevelUpResult);
                }
            }

            //Process for each trap prefab
            foreach (TrapGroup trapGroup in db.trapGroups)
            {
                foreach (Trap trap in trapGroup.trapPrefabs) {
                    EnemyLevelUpResult enemyLevelUpResult = new EnemyLevelUpResult(trap.id, seedFactory_levelUpEnemies);
                    enemyLevelUpResults.Add(enemyLevelUpResult);
                }
            }

            // This counter grows by one per round, not once per call.
            numberOfTimesEnemiesHaveLeveledUp++;
        }

        //Remove all leveled up room numbers
        bool different;
        // After each removal, the scan starts again from the beginning, because RemoveAt shifts
        // the later elements down. The loop ends on a full pass that removes nothing.
        do {
            different = false;
            for(int i = 0; i < roomNumbersToMakeEnemiesGrowStronger.Count; i++)
            {
                if(roomNumbersToMakeEnemiesGrowStronger[i] <= roomNumber)
                {
                    roomNumbersToMakeEnemiesGrowStronger.RemoveAt(i);
                    different = true;
                    break;
                }
            }
        }while(different == true);

        //latest level up affects enemies in this room
        roomNumberEnemiesLastLeveledUpIn = roomNumber;
    }
    #endregion
    public bool CanBeModifiedByNPCs => DungeonHasBegun == false;
    /// <summary>
    /// The order matters. The dungeon is built first, then the creation and save times are stamped,
    /// then the version is applied, and only then is the File built from this struct, so the file
    /// holds all of it. The method always returns true.
    /// </summary>
    public bool CreateSavedGameFileForNewGame(out File savedGameFile, bool quickRestart)
    {
        OnPlayerWantsToCreateDungeon(quickRestart);

        timestamp_created = App.GetUnixTimestamp();
        SetCurrentTimeAsSaveTime();
        ApplyGameStructVersion();

        var savefile = new File(this);

        FileSystemOperationResult result;
        // The file system result is received but not checked here; the returned file goes straight
        // to the caller.
        savefile = app.fileSystem.AddOrReplaceFile(savefile, commitFile:true, out result);

        savedGameFile = savefile;
        return true;
    }
    /// <summary>
    /// Reads the seed shown in the game setup and gives the same string to all five factories.
    /// OnEmptyGameStructCreated calls this before any dungeon is built.
    /// </summary>
    void InitSeedFactories()
    {
        var seed = game.gameSetup.customString_seed.StringToDisplay;

        seedFactory_roomCreation.Init(seed);
        seedFactory_inventoryItemNames.Init(seed);
        seedFactory_levelUpEnemies.Init(seed);
        seedFactory_itemRolling.Init(seed);
        seedFactory_playerCreatureCreation.Init(seed);
    }
    /// <summary>
    /// Sets up a new run. It marks the session as saved, turns on permadeath, asks the game mode to
    /// add its room sequences, and creates room 0 as the current room. It gives each player their
    /// starting items in that room and logs an offline start by player count. With quickRestart, it
    /// also opens room 0, skips the ritual, creates room 1 and sends the players there.
    /// </summary>
    public void OnPlayerWantsToCreateDungeon(bool quickRestart)
    {
        //setting the bookkeeper flag is important for ensuring that the game gets saved whenever non-player based elements are created
        game.gameHasBeenSavedThisSession = true;

        permadeath.thisValue = true; //could be referenced mid-dungeon-construction

        NetIDDatabase netIDDatabase = this.netIDDatabase;

        // Room sequences are added before any room is created. Room 0 can then take its parameters
        // from them instead of from random sequences.
        gameMode.PopulateGameStructWithRoomSequences(this, seedFactory_roomCreation);

        //Instantiate room #0 so the dungeon can simulate itself...
        bool homeMerchantRefreshedStock;
        bool createdRoom;
        // Room 0 is created first so that its NetID can become the current room, and the starting
        // items can be placed in it.
        CreateRoomStructIfNeeded(0, out homeMerchantRefreshedStock, out createdRoom);
        DungeonRoomStruct dungeonRoomStruct1 = netIDDatabase.GetDungeonRoomStructWithRoomNumber(0);
        CurrentDungeonRoomNetID = dungeonRoomStruct1.netID;

        foreach (var kvp in netIDDatabase.playerStructs)
        {
            var playerStruct = kvp.Value;
            // Every player struct must already have a creature struct here; there is no null
            // check.
            playerStruct.CreatureStruct.InsertAndAcquireStartingItemsForPlayer(dungeonRoomStruct1.netID, seedFactory_inventoryItemNames, netIDDatabase);
        }

        if(device.IsOffline) {
            switch (netIDDatabase.playerStructs.Count) {
                case 1: session.LogAction(SessionActionID.StartedSingleplayerGame); break;
                case 2: session.LogAction(SessionActionID.StartedCouchCoopGame_2Players); break;
                case 3: session.LogAction(SessionActionID.StartedCouchCoopGame_3Players); break;
                case 4: session.LogAction(SessionActionID.StartedCouchCoopGame_4Players); break;
                default: break;
            }
        }

        //speedrun mode & demo mode
        if (quickRestart)
        {
            //Quick Restart
            //Steps: 
                // 1) Open the door to the right
                // 2) Remove the yellow key gib
                // 3) Set the home room ritual world event
                // 4) Proceed like normal - note: need to create room 1 now
                // 5) Transfer player to that room
                // 6) Unlock stopwatch

            ushort firstRoomNumber = 0;
            // Quick restart follows the steps listed above, applied to room 0, which was just
            // created.
            var firstRoomStruct = netIDDatabase.GetDungeonRoomStructWithRoomNumber(firstRoomNumber);
            
            //Set yellow door to open (all doors currently)
            var doorObjectStructs = netIDDatabase.GetDungeonRoomObjectStructsForRoom(firstRoomStruct.netID, DungeonRoomObjectID.Door);
            foreach (var doorObjectStruct in doorObjectStructs)
            {
                var doorStruct = (DungeonRoomObjectStruct_Door)doorObjectStruct;
                doorStruct.doorState = DoorState.Open;
            }

            //Remove yellow key gib
            GibStruct keyGibStruct = netIDDatabase.GetGibStructForRoom(firstRoomStruct.netID, GibID.Key_Yellow);
            // The yellow key gib must exist in room 0 for this removal, because its netID is used
            // without a check.
            netIDDatabase.RemoveGibStruct(keyGibStruct.netID);

            //Set home room ritual world event
            var worldEvent = new WorldEvent(WorldEventID.HomeRoomRitual, alreadyHappened:true, 0);
            // Records the home room ritual as already happened. Besides skipping the ritual, this
            // means the kitten shelves will be included when the struct is next written.
            SetWorldEvent(worldEvent);

            //Proceed like normal
            int nextRoomNumber = firstRoomNumber + 1;
            // Room 1 is created through the same path as any other room, which can also raise
            // HighestRoomNumberReached to 1 and refresh the home merchant again.
            CreateRoomStructIfNeeded((ushort)nextRoomNumber, out homeMerchantRefreshedStock, out createdRoom);
            DungeonRoomStruct secondRoomStruct = netIDDatabase.GetDungeonRoomStructWithRoomNumber((ushort)nextRoomNumber);
            CurrentDungeonRoomNetID = secondRoomStruct.netID;

            //Transfer player to that room
            var spawnPointStructForSecondRoom = netIDDatabase.GetSpawnPointStructForRoom(secondRoomStruct.netID);
            Vector2 spawnPosition = SpawnVector.ToWorldPosition(spawnPointStructForSecondRoom.spawnVector);
            foreach (var kvp in netIDDatabase.playerStructs)
            {
                CreatureStruct csA = kvp.Value.CreatureStruct;
                // Each player is sent to room 1's spawn point on load and given room 1 as their
                // parent room.
                csA.RoomObjectNetIDToWarpToUponLoad = spawnPointStructForSecondRoom.netID;
                csA.parentDungeonRoomNetID = secondRoomStruct.netID;
            }

            //Unlock stopwatch
            firstRoomStruct.stopwatch.IsLocked = false;
        }
    }
    /// <summary>
    /// Copies the running app's version fields and demo flag into the struct. This is what
    /// IsCompatibleWithVersion and VersionString later read back.
    /// </summary>
    public void ApplyGameStructVersion() {
        var versionStruct = app.version.versionStruct;
        gameStructVersion = versionStruct.gameStructVersion;
        version_bigNumber = versionStruct.bigNumber;
        version_mediumNumber = versionStruct.mediumNumber;
        version_littleNumber = versionStruct.littleNumber;
        version_letter = versionStruct.letter;
        isForDemo = app.isDemo;
    }
    /// <summary>
    /// Captures the screen, halves it in each dimension and compresses it on the GPU. The raw
    /// compressed bytes and the new size are stored, to be written under HeaderByte_ScreenshotData.
    /// A 1920×1080 capture is stored as 960×540.
    /// </summary>
    public void TakeScreenshot(){
        //get the texture
        var tex = ScreenCapture.CaptureScreenshotAsTexture(1); //second field is super-sampling - make sure to always have this at "1"!
        // The halved size is rounded, so an odd width such as 1001 becomes 501.
        TextureScaler.ScaleTexture(tex, Mathf.RoundToInt(tex.width * 0.5f), Mathf.RoundToInt(tex.height * 0.5f));

        //compress the texture
        tex.Compress(false);
        tex.Apply(); //copy texture onto GPU - extremely important!!!

        //I cannot find a way to properly compress a PNG, so I'm going to do all the work myself!!!
        screenshotWidth = tex.width;
        screenshotHeight = tex.height;
        // Width and height are written as ushort values, so they must stay within that range.
        screenshotBytes = tex.GetRawTextureData();
    }
    /// <summary>
    /// Rebuilds a DXT5 texture from the stored bytes, or returns null when there are none. A new
    /// texture is created on every read.
    /// </summary>
    public Texture2D ScreenshotTexture {
        get {
            if(screenshotBytes == null || screenshotBytes.Length == 0) {
                return null;
            }

            var tex = new Texture2D(screenshotWidth, screenshotHeight, TextureFormat.DXT5, false);
            tex.LoadRawTextureData(screenshotBytes);
            tex.Apply();

            return tex;
        }
    }
    /// <summary>
    /// With no player structs this returns true. Every player struct must have a creature struct,
    /// because none is checked for null.
    /// </summary>
    public bool AllPlayerCreaturesAreAlive {
        get {
            foreach (var kvp in netIDDatabase.playerStructs)
            {
                var playerStruct = kvp.Value;
                if(playerStruct.CreatureStruct.IsAlive == false) {
                    return false;
                }
            }
            return true;
        }
    }
    public bool AnyPlayerCreatureIsAlive {
        get {
            foreach (var kvp in netIDDatabase.playerStructs)
            {
                var playerStruct = kvp.Value;
                if(playerStruct.CreatureStruct.IsAlive) {
                    return true;
                }
            }
            return false;
        }
    }
    public string VersionString {
        get {
            return New.StringBuilder(version_bigNumber).Add(".").Add(version_mediumNumber).Add(".").Add(version_littleNumber).Add(version_letter).ToString();
        }
    }
    public void SetCurrentTimeAsSaveTime() {
        timestamp_lastSaved = App.GetUnixTimestamp();
    }
    public string SavefileIDAsString {
        get { return GetSavefileIDAsString(savefileID); }
    }
    /// <summary>
    /// Pads the ID on the left with zeros to three characters: 7 gives "007" and 42 gives "042".
    /// Values from 100 to 255 are unchanged.
    /// </summary>
    public static string GetSavefileIDAsString(byte savefileID) {
        var sb = new StringBuilder(savefileID.ToString());
        while(sb.Length < 3) {
            sb.Insert(0, "0");
        }
        return sb.ToString();
    }
    /// <summary>
    /// Returns null when no current room is set (ushortValue 0). Otherwise it looks the room up in
    /// the NetID database.
    /// </summary>
    public DungeonRoomStruct CurrentDungeonRoomStruct {
        get {
            if(_currentDungeonRoomNetID.ushortValue <= 0) {
                return null;
            }
            return netIDDatabase.GetDungeonRoomStruct(_currentDungeonRoomNetID);
        }
    }

    /// <summary>
    /// Picks one room sequence and appends one room-parameter entry for each of its parts. Room
    /// numbers continue from the current count: with 12 entries and a three-part sequence, rooms
    /// 12, 13 and 14 are added.
    /// </summary>
    private void InsertNewRoomNumbersAndRoomParams(SeedFactory seedFactory)
    {
        bool isForDemo = app.isDemo;

        DungeonRoomSequence roomSequenceToUse;

        //populate the dungeon with random rooms, using dev menu dungeon sequences as possible options
        if (isForDemo == false && game.cheat_forceRoomSequence.isEnabled) {
            // Outside the demo, a cheat-forced sequence overrides the random pick.
            roomSequenceToUse = game.cheat_forceRoomSequence.sequence;
        }
        else if(isForDemo && HighestRoomNumberReached >= 15) {
            // In the demo, once room 15 has been reached, only the demo-end sequence is used.
            roomSequenceToUse = db2.GetDungeonRoomSequence(DungeonRoomSequenceID.DemoEnd);
        }
        else {
            // The candidates are selectable sequences not yet added this run. Sequences do not
            // repeat until every selectable one has been used.
            var nonAllocPossibleSequences = game.nonAllocPossibleSequences;
            nonAllocPossibleSequences.Clear();

            var possibleSequences = db2.dungeonRoomSequences;
            foreach (DungeonRoomSequence possibleDungeonRoomSequence in possibleSequences)
            {
                if (possibleDungeonRoomSequence.canBeSelectedForRoomPopulation && roomSequencesAdded.Contains(possibleDungeonRoomSequence) == false)
                {
                    nonAllocPossibleSequences.Add(possibleDungeonRoomSequence);
                }
            }

            // Once every selectable sequence has been used, any selectable sequence may be picked
            // again.
            if (nonAllocPossibleSequences.Count == 0)
            {
                foreach (DungeonRoomSequence possibleDungeonRoomSequence in possibleSequences)
                {
                    if (possibleDungeonRoomSequence.canBeSelectedForRoomPopulation)
                    {
                        nonAllocPossibleSequences.Add(possibleDungeonRoomSequence);
                    }
                }
            }

            // The pick draws on the factory passed in, which is seedFactory_roomCreation at the
            // shown call site. The same seed therefore gives the same sequence of picks.
            int index = seedFactory.GetRandomInt(0, nonAllocPossibleSequences.Count);
            roomSequenceToUse = nonAllocPossibleSequences[index];
        }

        roomSequencesAdded.Add(roomSequenceToUse);

        //Loop through each partition within a sequence and add rooms...
        foreach (DungeonRoomSequencePart part in roomSequenceToUse.parts)
        {
            // Read again for each part, because PopulateGenericRoomParams adds to the dictionary
            // on every part.
            ushort roomNumber = (ushort)dict_roomNumbers_roomParams.Count;
            
            DungeonRoomSegmentID segmentToUse = part.segment != null ? part.segment.id : DungeonRoomSegmentID.Null;
            
            DungeonRoomProfile roomProfileToUse = null;
            // In the demo, any room numbered 15 or higher uses the demo end room instead of the
            // part's own room profile.
            if(isForDemo && roomNumber >= 15) {
                roomProfileToUse = db.GetDungeonRoomProfileByRoomID(DungeonRoomID.DemoEndRoom);
            }
            else {
                roomProfileToUse = part.roomProfile;
            }

            GameMode_MainStory.PopulateGenericRoomParams(roomNumber, dict_roomNumbers_roomParams, roomProfileToUse, segmentToUse, roomSequenceToUse);
        }
    }
    /// <summary>
    /// Does nothing if a room struct with this number already exists. Otherwise it records
    /// progress, adds sequences until this number has parameters, then creates the room struct with
    /// a new Master NetID and fills it from its room profile. The home merchant is restocked on
    /// every room created.
    /// </summary>
    public void CreateRoomStructIfNeeded(ushort roomNumber, out bool homeMerchantRefreshedStock, out bool createdRoom)
    {
        if(netIDDatabase.HasDungeonRoomStructWithRoomNumber(roomNumber))
        {
            homeMerchantRefreshedStock = false;
            createdRoom = false;
            return;
        }

        // Assigned through the property so the leaderboard check runs whenever a new highest room
        // is reached.
        if(roomNumber > highestRoomNumberReached) {
            HighestRoomNumberReached = roomNumber;
        }
        // Each pass adds a whole sequence, so asking for room 20 when only rooms 0 to 9 have
        // parameters may take several passes. Rooms past 20 can be added in the same passes.
        while(dict_roomNumbers_roomParams.ContainsKey(roomNumber) == false) {
            InsertNewRoomNumbersAndRoomParams(seedFactory_roomCreation);
        }

        //Instantiate game struct based on room params
        DungeonRoomStruct roomStruct = new DungeonRoomStruct(roomNumber);
        roomStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
        netIDDatabase.InsertDungeonRoomStruct(roomStruct);

        //Populate structs for different DungeonRoomObjects
        var roomParams = dict_roomNumbers_roomParams[roomNumber];
        var roomProfile = roomParams.roomProfile;
        roomProfile.PopulateStructsWithStuff(this, roomStruct, roomParams);
        // Needs a creature struct tagged as the home room merchant to be present once the room has
        // been filled.
        MerchantItemGenerator.GenerateItemsForMerchant(netIDDatabase.GetCreatureStruct(TagID.HomeRoomMerchant), this);
        homeMerchantRefreshedStock = true;

        createdRoom = true;
    }
    /// <summary>
    /// Sets defaults for a blank struct: the first game mode, the first difficulty, the next free
    /// save slot, the setup mode and the seeded factories. This must run before
    /// OnPlayerWantsToCreateDungeon, which reads the mode and seeds.
    /// </summary>
    public void OnEmptyGameStructCreated(GameSetupMode newGameSetupMode) {
        gameMode = db.gameModes[0];
        difficultyMode = db.difficultyModes[0]; 
        savefileID = app.fileSystem.GetNextBestGameStructSavefileID();
        gameSetupMode = newGameSetupMode;

        InitSeedFactories();
    }
    /// <summary>
    /// Counts player structs, not connected clients, against playerLimit.
    /// </summary>
    public bool IsFull => netIDDatabase.playerStructs.Count >= playerLimit;
    /// <summary>
    /// Returns the first active human player whose struct has a non-zero NetID, or null if none has
    /// one yet.
    /// </summary>
    public PlayerStruct PlayerStructThatBelongsToThisDevice {
        get {
            var humanPlayers = game.activeHumanPlayers;

            foreach (var humanPlayer in humanPlayers)
            {
                var playerStruct = humanPlayer.playerStruct;
                if(playerStruct != null && playerStruct.netID.ushortValue > 0) {
                    return playerStruct;
                }
            }
            
            return null;
        }
    }
    public byte CurrentPlayerStructCount {
        get {
            return (byte)netIDDatabase.playerStructs.Count;
        }
    }
    /// <summary>
    /// Replaces the event stored under an existing ID, or adds a new one and calls
    /// OnAddedToGameStruct. That callback runs only on the first add.
    /// </summary>
    public void SetWorldEvent(WorldEvent worldEvent) {
        WorldEventID worldEventID = worldEvent.id;
        if(dict_worldEvents.ContainsKey(worldEventID)) {
            dict_worldEvents[worldEventID] = worldEvent;
        }
        else {
            dict_worldEvents.Add(worldEventID, worldEvent);
            worldEvent.OnAddedToGameStruct(this);
        }

        // Only an online host or captain forwards the event to the server.
        if(device.IsOnline && device.IsHostOrCaptain) {
            network.message_setWorldEvent.SendToServer(worldEvent);
        }
    }
    /// <summary>
    /// For an unknown ID, this returns a new event that has not happened, without storing it. It
    /// never returns null.
    /// </summary>
    public WorldEvent GetWorldEvent(WorldEventID id) {
        if(dict_worldEvents.ContainsKey(id)) {
            return dict_worldEvents[id];
        }
        return new WorldEvent(id, alreadyHappened:false, 0);
    }
    /// <summary>
    /// Serializes through AddBytesToWriter into a new writer and returns its buffer.
    /// NewFromUncompressedBytes is the matching reader.
    /// </summary>
    public byte[] Bytes {
        get {
            NetDataWriter writer = new NetDataWriter();
            AddBytesToWriter(writer);
            return writer.Data;
        }
    }
    /// <summary>
    /// Shared by both constructors, so the starting database always points back at this struct.
    /// </summary>
    private void Init()
    {
        netIDDatabase.gameStruct = this;
    }
    /// <summary>
    /// Reads tagged fields until it meets the 255 end byte or runs out of bytes. Tags missing from
    /// the data keep the values set by the field initializers. Each case must read exactly what the
    /// matching writer put, or every later tag is misread.
    /// </summary>
    public GameStruct(NetDataReader reader) : base()
    {
        Init();

        // The loop also stops when the bytes run out. In that case hasBeenSet stays false.
        while (reader.AvailableBytes > 0)
        {
            var headerByte = reader.GetByte();
            switch(headerByte)
            {
                case HeaderByte_GameModeID:
                    var gameModeID = (GameModeID)reader.GetUShort();
                    gameMode = db.GetGameModeByID(gameModeID);
                    break;

                case HeaderByte_DifficultyModeID:
                    var difficultyModeID = (DifficultyModeID)reader.GetByte();
                    difficultyMode = db.dict_difficultyModes[difficultyModeID];
                    break;

                case HeaderByte_SeedFactory_RoomCreation:
                    seedFactory_roomCreation = reader.GetSeedFactory();
                    break;

                case HeaderByte_SeedFactory_InventoryItemNames:
                    seedFactory_inventoryItemNames = reader.GetSeedFactory();
                    break;

                case HeaderByte_CurrentDungeonRoomNetID:
                    CurrentDungeonRoomNetID = new NetID(reader);
                    break;

                case HeaderByte_TotalSecondsPlayedStopwatch:
                    // The Stopwatch is read only to consume its bytes; the object is discarded.
                    new Stopwatch(reader); //constructor reading is in the same order as these bytes are added...
                    break;

                case HeaderByte_TimestampCreated:
                    timestamp_created = reader.GetInt();
                    break;

                case HeaderByte_TimestampLastSaved:
                    timestamp_lastSaved = reader.GetInt();
                    break;

                case HeaderByte_NetIDDatabase:
                    // Replaces the database made by Init. The struct is passed in so the new
                    // database gets its back-reference as it is built.
                    netIDDatabase = new NetIDDatabase(reader, this);
                    break;

                case HeaderByte_HostPlayerNetID:
                    hostPlayerNetID = new NetID(reader);
                    break;

                case HeaderByte_PlayerLimit:
                    playerLimit = reader.GetByte();
                    break;

                case HeaderByte_Permadeath:
                    permadeath = new Boolean(reader);
                    break;

                case HeaderByte_RoomParamSequence:
                    // The layout is a ushort count followed by (room number, params) pairs. Adding
                    // a room number already in the dictionary throws.
                    ushort totalDungeonRoomParams = reader.GetUShort();
                    for(ushort i = 0; i < totalDungeonRoomParams; i++) {
                        ushort roomNumber = reader.GetUShort();
                        DungeonRoomParams dungeonRoomParams = new DungeonRoomParams(reader);
                        dict_roomNumbers_roomParams.Add(roomNumber, dungeonRoomParams);
                    }
                    break;

                case HeaderByte_GameName:
                    // The length cap must be the same one AddBytesToWriter uses.
                    gameName = reader.GetString((int)network.customString_gameName.maxLength);
                    break;

                case HeaderByte_SavefileID:
                    savefileID = reader.GetByte();
                    break;

                case HeaderByte_ScreenshotData:
                    // Size is read as two ushort values, followed by a length-prefixed byte array.
                    screenshotWidth = reader.GetUShort();
                    screenshotHeight = reader.GetUShort();
                    screenshotBytes = reader.GetBytesWithLength();
                    break;

                case HeaderByte_RoomNumbersToMakeEnemiesGrowStronger:
                    ushort totalRoomNumbersToMakeEnemiesGrowStronger = reader.GetUShort();
                    for(int i = 0; i < totalRoomNumbersToMakeEnemiesGrowStronger; i++) {
                        ushort roomNumberToMakeEnemiesGrowStronger = reader.GetUShort();
                        roomNumbersToMakeEnemiesGrowStronger.Add(roomNumberToMakeEnemiesGrowStronger);
                    }
                    break;

                case HeaderByte_GameStructVersion:
                    gameStructVersion = reader.GetUShort();
                    break;

                case HeaderByte_GameSetupMode:
                    gameSetupMode = (GameSetupMode)reader.GetByte();
                    break;

                case HeaderByte_SeedFactory_LevelUpEnemies:
                    seedFactory_levelUpEnemies = reader.GetSeedFactory();
                    break;

                case HeaderByte_LevelUpEnemyResults:
                    // This count is an int, unlike the ushort counts of the other lists, matching
                    // the int that AddBytesToWriter writes.
                    int enemiesLevelUpResults = reader.GetInt();
                    for(int i = 0; i < enemiesLevelUpResults; i++) {
                        EnemyLevelUpResult enemyLevelUpResult = new EnemyLevelUpResult(reader);
                        enemyLevelUpResults.Add(enemyLevelUpResult);
                    }
                    break;

                case HeaderByte_HighestPlayerCreatureLevel:
                    highestPlayerCreatureLevel = reader.GetUShort();
                    break;

                case HeaderByte_RoomNumberEnemiesLastLeveledUpIn:
                    roomNumberEnemiesLastLeveledUpIn = reader.GetUShort();
                    break;

                case HeaderByte_HighestRoomNumberReached:
                    // Loads straight into the field, so the property setter's leaderboard
                    // submission is not triggered on load.
                    highestRoomNumberReached = reader.GetUShort();
                    break;

                case HeaderByte_NetID:
                    netID = new NetID(reader);
                    break;

                case HeaderByte_NumberOfTimesEnemiesHaveLeveledUp:
                    numberOfTimesEnemiesHaveLeveledUp = reader.GetUShort();
                    break;

                case HeaderByte_RoomSequencesAdded:
                    ushort roomSequenceTotal = reader.GetUShort();
                    for(ushort i = 0; i < roomSequenceTotal; i++) {
                        var roomSequenceID = (DungeonRoomSequenceID)reader.GetUShort();
                        var roomSequence = db2.GetDungeonRoomSequence(roomSequenceID);
                        roomSequencesAdded.Add(roomSequence);
                    }
                    break;

                case HeaderByte_VersionDetails:
                    version_bigNumber = reader.GetUShort();
                    version_mediumNumber = reader.GetUShort();
                    version_littleNumber = reader.GetUShort();
                    // Reads at most 3 characters, matching the cap in the writer.
                    version_letter = reader.GetString(3);
                    break;

                case HeaderByte_AcquiredBlessings:
                    ushort totalAcquiredBlessings = reader.GetUShort();
                    for(ushort i = 0; i < totalAcquiredBlessings; i++) {
                        var blessingID = (BlessingID)reader.GetUShort();
                        var blessing = db.GetBlessing(blessingID);
                        // Blessing IDs that no longer resolve are skipped, while the read still
                        // advances past them.
                        if(blessing != null) {
                            acquiredBlessings.Add(blessing);
                        }
                    }
                    break;

                case HeaderByte_WorldEvents:
                    ushort totalWorldEvents = reader.GetUShort();
                    for(ushort i = 0; i < totalWorldEvents; i++) {
                        var worldEvent = new WorldEvent(reader);
                        dict_worldEvents.Add(worldEvent.id, worldEvent);
                    }
                    break;

                case HeaderByte_SeedFactory_ItemRolling:
                    seedFactory_itemRolling = reader.GetSeedFactory();
                    break;

                case HeaderByte_Journal_HealsFromTallowmere:
                    healsFromTallowmere = reader.GetUShort();
                    break;

                case HeaderByte_KittenShelfStructs:
                    // Always reads exactly TotalKittenShelves entries; the count is not stored in
                    // the data.
                    for(byte i = 0; i < TotalKittenShelves; i++) {
                        kittenShelfStructs[i] = new KittenShelfStruct(reader);
                    }
                    break;

                case HeaderByte_OfferingStructs:
                    ushort totalOfferingStructs = reader.GetUShort();
                    for(ushort i = 0; i < totalOfferingStructs; i++) {
                        OfferingStruct offeringStruct = new OfferingStruct(reader);
                        // Goes through AcceptOffering, so loading also rebuilds offeringEffects,
                        // the curse list and the curse roll pool, and queues player alterant
                        // rebuilds.
                        AcceptOffering(offeringStruct);
                    }
                    break;

                case HeaderByte_SpawnedBlessings:
                    ushort totalSpawnedBlessings = reader.GetUShort();
                    for(ushort i = 0; i < totalSpawnedBlessings; i++) {
                        var blessingID = (BlessingID)reader.GetUShort();
                        spawnedBlessings.Add(blessingID);
                    }
                    break;

                case HeaderByte_IsForDemo:
                    // A flag tag with no payload; its presence alone sets the field.
                    isForDemo = true;
                    break;

                case HeaderByte_SeedFactory_PlayerCreatureCreation:
                    seedFactory_playerCreatureCreation = reader.GetSeedFactory();
                    break;

                // Tag 0 and the intermission tag have no payload and are passed over.
                case 0:
                case HeaderByte_IntermissionResults:
                    break;

                //End of structure
                case 255:
                    // Marks the struct as fully read, and stops reading even if bytes remain.
                    hasBeenSet = true;
                    return;
                default:
                    // An unknown tag is logged and reading goes on with the next byte as a new
                    // tag. Its payload, if any, is not skipped.
                    Debug.LogError("Error: GameStruct byteArray does not have a case for HeaderByte " + headerByte);
                    break;
            }
        }
    }
    /// <summary>
    /// Writes each field as a header byte followed by its payload, then writes the closing 255
    /// byte. Some fields are always written; others are left out when they are zero, empty or
    /// unset, and the reader then keeps their defaults. Any payload layout changed here must change
    /// the same way in the reading constructor.
    /// </summary>
    public void AddBytesToWriter(NetDataWriter writer)
    {
        writer.Put(HeaderByte_GameModeID);
        writer.Put((ushort)gameMode.id);

        writer.Put(HeaderByte_DifficultyModeID);
        writer.Put((byte)difficultyMode.id);

        writer.Put(HeaderByte_TimestampCreated);
        writer.Put(timestamp_created);

        writer.Put(HeaderByte_TimestampLastSaved);
        writer.Put(timestamp_lastSaved);

        writer.Put(HeaderByte_SeedFactory_RoomCreation);
        writer.Put(seedFactory_roomCreation);

        writer.Put(HeaderByte_SeedFactory_InventoryItemNames);
        writer.Put(seedFactory_inventoryItemNames);

        // Left out while no current room is set, so a loaded struct keeps the default NetID.
        if (_currentDungeonRoomNetID.ushortValue > 0)
        {
            writer.Put(HeaderByte_CurrentDungeonRoomNetID);
            _currentDungeonRoomNetID.AddBytesToWriter(writer);
        }
        
        writer.Put(HeaderByte_NetIDDatabase);
        netIDDatabase.AddBytesToWriter(writer);
        
        if(hostPlayerNetID.ushortValue > 0)
        {
            writer.Put(HeaderByte_HostPlayerNetID);
            hostPlayerNetID.AddBytesToWriter(writer);
        }

        writer.Put(HeaderByte_PlayerLimit);
        writer.Put(playerLimit);
        
        writer.Put(HeaderByte_Permadeath);
        permadeath.AddBytesToWriter(writer);

        //room params sequences
        ushort totalDungeonRoomParams = (ushort)dict_roomNumbers_roomParams.Count;
        // Counts are written as ushort, so more than 65535 entries would not round-trip.
        if(totalDungeonRoomParams > 0) {
            writer.Put(HeaderByte_RoomParamSequence);
            writer.Put(totalDungeonRoomParams);
            foreach (var kvp in dict_roomNumbers_roomParams) {
                var roomNumber = kvp.Key;
                var roomParams = kvp.Value;
                writer.Put(roomNumber);
                roomParams.AddBytesToWriter(writer);
            }
        }

        // Written only when a name is present; the reader then leaves gameName null.
        if(Has.Length(gameName))
        {
            writer.Put(HeaderByte_GameName);
            writer.Put(gameName, (int)network.customString_gameName.maxLength);
        }

        if(savefileID > 0) {
            writer.Put(HeaderByte_SavefileID);
            writer.Put(savefileID);
        }

        //screenshot bytes
        if(screenshotBytes != null && screenshotBytes.Length > 0)
        {
            writer.Put(HeaderByte_ScreenshotData);
            // The int size is narrowed to ushort here, and the reader widens it back.
            writer.Put((ushort)screenshotWidth);
            writer.Put((ushort)screenshotHeight);
            writer.PutBytesWithLength(screenshotBytes);
        }

        if(roomNumbersToMakeEnemiesGrowStronger.Count > 0)
        {
            writer.Put(HeaderByte_RoomNumbersToMakeEnemiesGrowStronger);
            writer.Put((ushort)roomNumbersToMakeEnemiesGrowStronger.Count);
            foreach (var roomToMakeEnemiesGrowStronger in roomNumbersToMakeEnemiesGrowStronger) {
                writer.Put(roomToMakeEnemiesGrowStronger);
            }
        }

        if(gameStructVersion > 0) {
            writer.Put(HeaderByte_GameStructVersion);
            writer.Put(gameStructVersion);
        }

        writer.Put(HeaderByte_GameSetupMode);
        writer.Put((byte)gameSetupMode);

        writer.Put(HeaderByte_SeedFactory_LevelUpEnemies);
        writer.Put(seedFactory_levelUpEnemies);

        if(enemyLevelUpResults.Count > 0) {
            writer.Put(HeaderByte_LevelUpEnemyResults);
            // Written as an int count, unlike the other lists.
            writer.Put(enemyLevelUpResults.Count);
            foreach (var enemyLevelUpResult in enemyLevelUpResults) {
                enemyLevelUpResult.AddBytesToWriter(writer);
            }
        }

        writer.Put(HeaderByte_HighestPlayerCreatureLevel);
        writer.Put(highestPlayerCreatureLevel);

        writer.Put(HeaderByte_RoomNumberEnemiesLastLeveledUpIn);
        writer.Put(roomNumberEnemiesLastLeveledUpIn);

        // Room 0 is the default, so it is left out.
        if(highestRoomNumberReached > 0)
        {
            writer.Put(HeaderByte_HighestRoomNumberReached);
            writer.Put(highestRoomNumberReached);
        }

        if(netID.ushortValue > 0) {
            writer.Put(HeaderByte_NetID);
            netID.AddBytesToWriter(writer);
        }

        if(numberOfTimesEnemiesHaveLeveledUp > 0)
        {
            writer.Put(HeaderByte_NumberOfTimesEnemiesHaveLeveledUp);
            writer.Put(numberOfTimesEnemiesHaveLeveledUp);
        }

        //room sequences
        if(roomSequencesAdded.Count > 0) {
            writer.Put(HeaderByte_RoomSequencesAdded);
            writer.Put((ushort)roomSequencesAdded.Count);
            foreach(var roomSequence in roomSequencesAdded) {
                writer.Put((ushort)roomSequence.id);
            }
        }

        //versioning stuff
        writer.Put(HeaderByte_VersionDetails);
        // Version details are always written, with the letter capped at 3 characters.
        writer.Put(version_bigNumber);
        writer.Put(version_mediumNumber);
        writer.Put(version_littleNumber);
        writer.Put(version_letter, 3);
        
        //blessings
        if(acquiredBlessings.Count > 0) {
            writer.Put(HeaderByte_AcquiredBlessings);
            writer.Put((ushort)acquiredBlessings.Count);
            foreach (var blessing in acquiredBlessings) {
                writer.Put((ushort)blessing.ID);
            }
        }

        if(dict_worldEvents.Count > 0) {
            writer.Put(HeaderByte_WorldEvents);
            writer.Put((ushort)dict_worldEvents.Count);
            foreach (var kvp in dict_worldEvents) {
                WorldEvent worldEvent = kvp.Value;
                worldEvent.AddBytesToWriter(writer);
            }
        }

        writer.Put(HeaderByte_SeedFactory_ItemRolling);
        writer.Put(seedFactory_itemRolling);

        if(healsFromTallowmere > 0) {
            writer.Put(HeaderByte_Journal_HealsFromTallowmere);
            writer.Put(healsFromTallowmere);
        }
        
        //kitten shelf structs
        if(GetWorldEvent(WorldEventID.HomeRoomRitual).hasHappened)
        {
            // Shelves are written only once the home room ritual world event has happened. Before
            // that, the tag is left out and the reader keeps default shelves.
            writer.Put(HeaderByte_KittenShelfStructs);
            for(byte i = 0; i < TotalKittenShelves; i++) {
                kittenShelfStructs[i].AddBytesToWriter(writer);
            }
        }

        ushort totalOfferingStructs = (ushort)offeringStructs.Count;
        if(totalOfferingStructs > 0) {
            writer.Put(HeaderByte_OfferingStructs);
            writer.Put(totalOfferingStructs);
            foreach (var offeringStruct in offeringStructs) {
                offeringStruct.AddBytesToWriter(writer);
            }
        }

        ushort totalSpawnedBlessings = (ushort)spawnedBlessings.Count;
        if(totalSpawnedBlessings > 0) {
            writer.Put(HeaderByte_SpawnedBlessings);
            writer.Put(totalSpawnedBlessings);
            foreach (var blessingID in spawnedBlessings) {
                writer.Put((ushort)blessingID);
            }
        }

        // Only true is written, as a bare tag. Its absence means false.
        if(isForDemo) {
            writer.Put(HeaderByte_IsForDemo);
        }

        // The player-creature seed factory is the last field before the closing 255 byte.
        writer.Put(HeaderByte_SeedFactory_PlayerCreatureCreation);
        writer.Put(seedFactory_playerCreatureCreation);

        //End
        writer.Put((byte)255);
    }
    /// <summary>
    /// Built on first read as a copy of every curse in the database. Curses are then removed from
    /// it as AddCurse records them, so later pedestal rolls skip curses already held.
    /// </summary>
    List<Curse> CursePrefabsAvailableForRolling {
        get {
            if(_cursePrefabsAvailableForRolling == null)
            {
                _cursePrefabsAvailableForRolling = new List<Curse>();
                foreach (var curse in db.list_curses)
                {
                    _cursePrefabsAvailableForRolling.Add(curse);
                }
            }

            return _cursePrefabsAvailableForRolling;
        }
    }
    /// <summary>
    /// Records the offering and adds its effect and curse when the database has them. It then
    /// queues alterant rebuilds for every player creature. The reading constructor uses this same
    /// path, so loaded offerings restore their effects and curses.
    /// </summary>
    public void AcceptOffering(OfferingStruct offeringStruct) {
        offeringStructs.Add(offeringStruct);

        OfferingEffect offeringEffect = db.GetOfferingEffect(offeringStruct.offeringID);
        if(offeringEffect != null) { //structs are supposed to offer up an effect, but placeholder stuff doesn't have this
            offeringEffects.Add(offeringEffect);
        }

        // A curse ID the database cannot resolve adds nothing, and the offering is kept all the
        // same.
        Curse curse = db.GetCurse(offeringStruct.curseID);
        if(curse != null) {
            AddCurse(curse);
        }

        //queue alterants for rebuilding for all players
        foreach (var playerStructKVP in netIDDatabase.playerStructs)
        {
            // Players without a creature struct are skipped by the null-conditional call.
            var playerStruct = playerStructKVP.Value;
            playerStruct.CreatureStruct?.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
        }
    }
    public void AddCurseViaDevCommand(Curse curse) {
        AddCurse(curse);
    }
    /// <summary>
    /// Picks uniformly from the remaining pool using the given factory, or returns null once every
    /// curse has been added. The pool is not changed by rolling, only by AddCurse.
    /// </summary>
    public Curse RollRandomCurseForPedestal(SeedFactory sf) {
        var list = CursePrefabsAvailableForRolling;
        int curseCount = list.Count;
        if(curseCount <= 0) {
            return null;
        }

        var curse = list[sf.GetRandomInt(0, curseCount)];
        return curse;
    }
    public int TotalCursesAdded => curses.Count;
    /// <summary>
    /// Ignores null and duplicate curses. A new curse goes into both the list and the ID set, and
    /// the first pool entry with the same ID is removed.
    /// </summary>
    void AddCurse(Curse curse) {
        if(curse == null) {
            return;
        }

        var curseID = curse.ID;
        if(hashSet_curseIDs.Contains(curseID) == false) {
            curses.Add(curse);
            hashSet_curseIDs.Add(curseID);

            // Reading the property here builds the pool on first use, so the removal applies to
            // the full database list.
            var list = CursePrefabsAvailableForRolling;
            for(int i = 0; i < list.Count; i++) {
                var test = list[i];
                if(test.ID == curseID) {
                    list.RemoveAt(i);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// A linear scan of the accepted offerings, returning true on the first matching ID.
    /// </summary>
    public bool OfferingHasBeenAccepted(OfferingID offeringID) {
        foreach (var offeringStruct in offeringStructs)
        {
            if(offeringStruct.offeringID == offeringID) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the first accepted offering with this ID, or OfferingStruct.empty when none matches.
    /// Callers can use this instead of a null check.
    /// </summary>
    public OfferingStruct GetAcceptedOfferingStruct(OfferingID offeringID) {
        foreach (var offeringStruct in offeringStructs)
        {
            if(offeringStruct.offeringID == offeringID) {
                return offeringStruct;
            }
        }
        return OfferingStruct.empty;
    }
    /// <summary>
    /// Marks an accepted offering as spent (the Ankh, once its respawn begins); the flag is saved.
    /// </summary>
    public void SetOfferingAsUsed(OfferingID offeringID) {
        for(int i = 0; i < offeringStructs.Count; i++) {
            if(offeringStructs[i].offeringID == offeringID) {
                OfferingStruct offeringStruct = offeringStructs[i];
                // The element is copied, changed and stored back into the list at the same index,
                // so the flag lands in the list entry even if OfferingStruct is a value type. Only
                // the first match is changed.
                offeringStruct.hasBeenUsed = true;
                offeringStructs[i] = offeringStruct;
                return;
            }
        }
    }
    public bool CurseHasBeenAdded(CurseID curseID) {
        return hashSet_curseIDs.Contains(curseID);
    }
    /// <summary>
    /// Returns true if any added curse asks for this enemy type to spawn in pairs.
    /// </summary>
    public bool EnemyShouldSpawnInPairs(EnemyType enemyType) {
        foreach (var curse in curses)
        {
            if(curse.EnemyShouldSpawnInPairs(enemyType)) {
                return true;
            }
        }
        return false;
    }
    #endregion
}
}
