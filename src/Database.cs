/*
 * Acts as the game's central registry of authored data. Each category of definitions lives as
 * child objects under a container Transform, and RebuildDatabase walks those containers, clearing
 * and refilling matching lists and ID-keyed dictionaries, and also hands the database to static
 * rebuild helpers on other classes. OnAwake lets the first instance claim the static Global and
 * destroys any later one, then rebuilds and switches several containers inactive. The other
 * methods are lookups over the filled collections and random pickers that draw indices from a
 * SeedFactory passed in or from game.seedFactory_generic. Lookups differ on a missing key: some
 * return null, some fall back to a Null entry, and some throw.
 */
using UnityEngine;
using System.Collections.Generic;
using InControl;
using System.Threading.Tasks;
using System;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

namespace Tallowmere2 {
	/// <summary>
	/// Fields fall into three kinds: inspector references to single prefabs, sounds, colours and
	/// profiles; container Transforms whose children RebuildDatabase reads; and lists or
	/// dictionaries that RebuildDatabase fills, or that the static helpers it calls receive along
	/// with this instance. Code that reads the collections before RebuildDatabase has run gets
	/// whatever the field initializers or the inspector left in them.
	/// </summary>
	public class Database : TallowBehaviour {

        /// <summary>
        /// Holds the instance that first ran OnAwake. Because Database is a UnityEngine.Object, a
        /// destroyed instance tests false in the checks in OnAwake and GetDatabase, just as null
        /// does.
        /// </summary>
        public static Database Global = null;

        /// <summary>
        /// RebuildDatabase uses this reference only for the vessel extension list, dictionary and
        /// container. The dungeon room segments and sequences, versions, staff rotations and potion
        /// object container are reached through db2 instead.
        /// </summary>
        public Database2 database2;

        [Header("Alterants: Blessings")]
        public Dictionary<BlessingID, Blessing> dict_blessings = new Dictionary<BlessingID, Blessing>();
        [Header("Alterants: Skills")]
	    public Transform skillProfileContainer;
        public Dictionary<SkillID, Skill> dict_skills = new Dictionary<SkillID, Skill>();
        /// <summary>
        /// Cleared and refilled by RebuildDatabase from the SkillProfile on each child of
        /// skillProfileContainer, keyed by skillID. GetSkillProfile indexes it directly, so an
        /// unregistered SkillID throws.
        /// </summary>
        public Dictionary<SkillID, SkillProfile> dict_skillProfiles = new Dictionary<SkillID, SkillProfile>();
        [Header("Alterants: Debuffs")]
        public Dictionary<DebuffID, Debuff> debuffs = new Dictionary<DebuffID, Debuff>();
        [Header("Alterants: Curses")]
        public List<Curse> list_curses = new List<Curse>();
        /// <summary>
        /// list_curses drives the Play-mode loop at the end of RebuildDatabase, which adds one
        /// DevCommand_AddCurse per entry. dict_curses backs GetCurse. No method of this class adds
        /// to either collection.
        /// </summary>
        public Dictionary<CurseID, Curse> dict_curses = new Dictionary<CurseID, Curse>();
        [Header("Alterants: Item Modifiers")]
        public Dictionary<ItemModifierID, ItemModifier> dict_itemModifiers = new Dictionary<ItemModifierID, ItemModifier>();
        [Header("Alterants: Offering Effects")]
        public Dictionary<OfferingID, OfferingEffect> dict_offeringEffects = new Dictionary<OfferingID, OfferingEffect>();
        [Header("Alterants: Room Modifiers")]
        public List<RoomModifier> roomModifiers = new List<RoomModifier>();
        /// <summary>
        /// roomModifiers produces one generated DevCommand_AddRoomModifier per entry in Play mode.
        /// dict_roomModifiers backs GetRoomModifier, which returns null on a miss.
        /// </summary>
        public Dictionary<RoomModifierID, RoomModifier> dict_roomModifiers = new Dictionary<RoomModifierID, RoomModifier>();
        [Header("Alterants: Racial Traits")]
        public List<RacialTrait> racialTraits = new List<RacialTrait>();
        public Dictionary<RacialTraitID, RacialTrait> dict_racialTraits = new Dictionary<RacialTraitID, RacialTrait>();
        [Header("Blood Splat Sprites")]
        public List<Sprite> bloodSplatSprites = new List<Sprite>();
        [Header("Bosses")]
        public Transform bossContainer;
        public List<Boss> bosses = new List<Boss>();
        public Dictionary<BossID, Boss> dict_bosses = new Dictionary<BossID, Boss>();
        [Header("Buff Profiles")]
        public Transform buffProfileContainer;
        /// <summary>
        /// Holds only the profiles from buffProfileContainer whose debuffID is not Null, keyed by
        /// that id. GetBuffProfile(DebuffID) indexes it directly.
        /// </summary>
        public Dictionary<DebuffID, BuffProfile> debuffProfiles = new Dictionary<DebuffID, BuffProfile>();
        /// <summary>
        /// Cleared at the start of each rebuild. GetBuffProfile(BuffID) reads it with the indexer,
        /// so any BuffID not present throws KeyNotFoundException.
        /// </summary>
        public Dictionary<BuffID, BuffProfile> buffProfiles = new Dictionary<BuffID, BuffProfile>();
        [Header("Button Stuff")]
		public MouseHoverGlowImage buttonMouseHoverGlowPrefab;
        [Header("CanvasMenuItemNewGameContainer")]
        public Color color_newGamePersonIcon_selected;
        public Color color_newGamePersonIcon_dimmed;
        [Header("Categories")]
		public CategoryItem categoryItemPrefab;
        [Header("Category Item Groups")]
        public CategoryItemGroup categoryItemGroup_play;
        public CategoryItemGroup categoryItemGroup_misc;
        public CategoryItemGroup categoryItemGroup_debug;
        public CategoryItemGroup categoryItemGroup_dev;

        public CategoryItemGroup categoryItemGroup_setup;
        public CategoryItemGroup categoryItemGroup_new;
        public CategoryItemGroup categoryItemGroup_existing;

        public CategoryItemGroup categoryItemGroup_language;
        public CategoryItemGroup categoryItemGroup_keyboard;
        public CategoryItemGroup categoryItemGroup_controller;
        public CategoryItemGroup categoryItemGroup_controllers;
        public CategoryItemGroup categoryItemGroup_options;
        public CategoryItemGroup categoryItemGroup_audio;
        public CategoryItemGroup categoryItemGroup_game;
        public CategoryItemGroup categoryItemGroup_character;
        public CategoryItemGroup categoryItemGroup_difficulty;

        public CategoryItemGroup categoryItemGroup_class;
        public CategoryItemGroup categoryItemGroup_body;
        public CategoryItemGroup categoryItemGroup_inventory;
        public CategoryItemGroup categoryItemGroup_weapons;
        public CategoryItemGroup categoryItemGroup_addModifierToCurrentWeapon;
        public CategoryItemGroup categoryItemGroup_weapon;
        public CategoryItemGroup categoryItemGroup_shield;

        public CategoryItemGroup categoryItemGroup_official;
        public CategoryItemGroup categoryItemGroup_private;
        public CategoryItemGroup categoryItemGroup_join;
        public CategoryItemGroup categoryItemGroup_host;
        public CategoryItemGroup categoryItemGroup_server;
        public CategoryItemGroup categoryItemGroup_playerLimit;
        public CategoryItemGroup_Players categoryItemGroup_players;
        public CategoryItemGroup categoryItemGroup_games;

        public CategoryItemGroup categoryItemGroup_learned;
        public CategoryItemGroup categoryItemGroup_notYetLearned;

        public CategoryItemGroup categoryItemGroup_keyboardAndMouse;
        public CategoryItemGroup categoryItemGroup_obliterate;
        public CategoryItemGroup categoryItemGroup_sharing;
        public CategoryItemGroup categoryItemGroup_licenses;
        public CategoryItemGroup categoryItemGroup_tallowmere2;
        public CategoryItemGroup categoryItemGroup_acknowledgments;

        public CategoryItemGroup categoryItemGroup_weaponSelector;
        public CategoryItemGroup categoryItemGroup_mouse;
        public CategoryItemGroup categoryItemGroup_reset;

        public CategoryItemGroup categoryItemGroup_players_regular;
        public CategoryItemGroup categoryItemGroup_player1;
        public CategoryItemGroup categoryItemGroup_player2;
        public CategoryItemGroup categoryItemGroup_player3;
        public CategoryItemGroup categoryItemGroup_player4;

        public CategoryItemGroup categoryItemGroup_devices;
        public CategoryItemGroup categoryItemGroup_social;
        public CategoryItemGroup categoryItemGroup_saving;
        public CategoryItemGroup categoryItemGroup_touchscreen;
        public CategoryItemGroup categoryItemGroup_info;
        public CategoryItemGroup categoryItemGroup_buttons;
        public CategoryItemGroup categoryItemGroup_movement;
        public CategoryItemGroup categoryItemGroup_actions;
        public CategoryItemGroup categoryItemGroup_touch;
        public CategoryItemGroup categoryItemGroup_analytics;
        public CategoryItemGroup categoryItemGroup_margins;
        public CategoryItemGroup categoryItemGroup_controllerModules;
        public CategoryItemGroup categoryItemGroup_onlineCoop;
        [Header("Chain Link Sounds")]
        public SoundEffectProfile[] chainLinkSounds;
        public SoundEffectProfile[] chainLinkSounds_quietForCutscene;
        [Header("Character Classes")]
        public Transform characterClassContainer;
        public List<CharacterClass> characterClasses = new List<CharacterClass>();
        public Dictionary<CharacterClassID, CharacterClass> dict_characterClasses = new Dictionary<CharacterClassID, CharacterClass>();
        [Header("Chat Panel Message Profiles")]
        public Transform chatPanelMessageProfileContainer;
        public Dictionary<ChatPanelMessageType, ChatPanelMessageProfile> dict_chatPanelMessageTypes_chatPanelMessageProfiles = new Dictionary<ChatPanelMessageType, ChatPanelMessageProfile>();
        [Header("Controller Profiles")]
        public ControllerProfile controllerProfilePrefab;
        [Header("Colors")]
        public Color color_generic_full;
        public Color color_generic_null;
        public Color color_lightningBolt_glow;
        public Color color_canvasMenuItemSubtitle;
        public Color color_modifierDivNumber;
        public Color color_skillDetailNumberFaded;
        public Color color_skillDetailNumberSelected;
        public Color color_newGameContainerText_regular;
        public Color color_newGameContainerText_selected;
        public Color versionNoteBoldColor;
        public Color versionNoteBold2Color;
        public Color versionNoteBulletColor;
        [Header("Core Attribute Profiles")]
        public Transform coreAttributeProfileContainer;
        public Dictionary<CoreAttributeID, CoreAttributeProfile> dict_coreAttributeProfiles = new Dictionary<CoreAttributeID, CoreAttributeProfile>();
        [Header("Cosmetic Chain Pusher")]
        public GameObject cosmeticChainPusher;
        [Header("Creature Bodies")]
        public float creatureLevelUpRadius;
        public Transform creatureBodyContainer;
        public List<CreatureBody> creatureBodies = new List<CreatureBody>();
        /// <summary>
        /// A subset of creatureBodies: the active, non-Null-id bodies whose
        /// canBeChosenForRandomEnemyScramble flag is set. GetRandomCreatureBodyForEnemyScramble
        /// draws only from this list.
        /// </summary>
        public List<CreatureBody> creatureBodiesForRandomEnemyScramble = new List<CreatureBody>();
        public Dictionary<CreatureBodyID, CreatureBody> dict_creatureBodies = new Dictionary<CreatureBodyID, CreatureBody>();
        [Header("Creature Exclamation")]
        [SerializeField] private CreatureExclamation creatureExclamationPrefab;
        /// <summary>
        /// Pool of reusable exclamations. CreateNewCreatureExclamation removes from its end and
        /// never adds to it.
        /// </summary>
        public List<CreatureExclamation> availableCreatureExclamations = new List<CreatureExclamation>();
        [Header("Creature Prefabs")]
        public Transform creaturePrefabContainer;
        public List<CreaturePrefab> creaturePrefabs = new List<CreaturePrefab>();
        /// <summary>
        /// Filled only with non-boss prefabs whose faction is dark and which are minor, can spawn
        /// in the air and can be chosen as random mobs.
        /// </summary>
        public List<CreaturePrefab> darkCreaturePrefabs_minor_airborne = new List<CreaturePrefab>();
        /// <summary>
        /// Receives every prefab with isBoss set, whatever its faction or other flags.
        /// </summary>
        public List<CreaturePrefab> bossCreaturePrefabs = new List<CreaturePrefab>();
        public Dictionary<CreaturePrefabID, CreaturePrefab> dict_creaturePrefabs = new Dictionary<CreaturePrefabID, CreaturePrefab>();
        public CreaturePrefab creaturePrefab_friendlySkeleton;
        [Header("Creature States")]
        public Transform creatureStateContainer;
        public Dictionary<CreatureStateID, CreatureState> dict_creatureStates = new Dictionary<CreatureStateID, CreatureState>();
        public CreatureState creatureState_default;
        public CreatureState_Flinching creatureState_flinching;
        public CreatureState_Stunned creatureState_stunned;
        public CreatureState creatureState_usingAbility_castLightning;
        public CreatureState_LeapingTowardsTarget creatureState_leapingTowardsTarget;
        public CreatureState_ForceMovement creatureState_forceMovementWest;
        public CreatureState_ForceMovement creatureState_forceMovementEast;
        public CreatureState_DrinkingPotion creatureState_drinkingPotion;
        public CreatureState_UsingStaff creatureState_usingStaff;
        public CreatureState_UsingWeaponWheel creatureState_usingWeaponWheel;
        public CreatureState_InspectingTreasureChest creatureState_inspectingTreasureChest;
        [Header("Custom KeyCodes")]
        public Transform customKeyCodeContainer;
        public Dictionary<KeyCode, CustomKeyCode> dict_keyCodes_customKeyCodes = new Dictionary<KeyCode, CustomKeyCode>();
        [Header("Cutscene Projectiles")]
        public CutsceneProjectile cutsceneProjectile_tallowmereSpell;
        public CutsceneProjectile cutsceneProjectile_offeringCurse;
        public CutsceneProjectile cutsceneProjectile_offeringGoodReceive;
        /// <summary>
        /// damageProfiles is not written by any method of this class. GetDamageProfile indexes it
        /// directly, so an unknown DamageProfileID throws.
        /// </summary>
        [Header("Damage Profiles")]
        public Dictionary<DamageProfileID, IDamageProfile> damageProfiles = new Dictionary<DamageProfileID, IDamageProfile>();
        [Header("Deathstrike")]
        public SoundEffectProfile deathstrikeSound;
        public SoundEffectProfile[] deathstrikeSounds_whispers;
        [Header("Decal Groups & Decals")]
        public Transform decalGroupContainer;
        public DecalGroup decalGroup_bloodSplats;
        public DecalGroup decalGroup_bloodPuddles;
        public DecalGroup decalGroup_scorchMarks;
        public List<Decal> decals = new List<Decal>();
        public Dictionary<DecalID, Decal> dict_decals = new Dictionary<DecalID, Decal>();
        [Header("Dev Commands")]
        public Transform devCommandContainer;
        public DevCommand devCommand_unlimitedHealth;
        public List<DevCommand> devCommands = new List<DevCommand>();
        [Header("Dev Stuff")]
        public SpriteRenderer devDot;
        [Header("Difficulty Modes")]
        public Transform difficultyModeContainer;
        public List<DifficultyMode> difficultyModes = new List<DifficultyMode>();
        public Dictionary<DifficultyModeID, DifficultyMode> dict_difficultyModes = new Dictionary<DifficultyModeID, DifficultyMode>();
        [Header("Dungeon Room Objects")]
        public Transform dungeonRoomObjectContainer;
        public List<DungeonRoomObject> dungeonRoomObjects = new List<DungeonRoomObject>();
        public Dictionary<DungeonRoomObjectID, DungeonRoomObject> dict_dungeonRoomObjects = new Dictionary<DungeonRoomObjectID, DungeonRoomObject>();
        [Header("Dungeon Room Objects: Traps")]
        public List<Trap> traps = new List<Trap>();
        public DungeonRoomObject_TreasureChest chestPrefab;
        public DungeonRoomObject_Door doorPrefab;
        public DungeonRoomObject_HomeRoomChain_Single homeRoomChain_single;
        [Header("Dungeon Room Profiles")]
        public Transform dungeonRoomProfileContainer;
        public Dictionary<DungeonRoomID, DungeonRoomProfile> dict_dungeonRoomIDs_dungeonRoomProfiles = new Dictionary<DungeonRoomID, DungeonRoomProfile>();
        public DungeonRoomProfile_TallowmeresKeep_Home dungeonRoomProfile_home;
        public DungeonRoomProfile_GenericFillerRoom dungeonRoomProfile_generic;
        public DungeonRoomProfile_TrainingRoom dungeonRoomProfile_trainingRoom;
        public DungeonRoomProfile_RuskarroBossRoom dungeonRoomProfile_ruskarroBossRoom;
        [Header("Dynamic Stick")]
        public DynamicStick dynamicStick;
        [Header("Dungeon Room Skins")]
        public Transform dungeonRoomSkinContainer;
        public List<DungeonRoomSkin> dungeonRoomSkins = new List<DungeonRoomSkin>();
        public Dictionary<DungeonRoomSkinID, DungeonRoomSkin> dict_roomSkins = new Dictionary<DungeonRoomSkinID, DungeonRoomSkin>();
        public DungeonRoomSkin dungeonRoomSkin_default;
        [Header("Elements")]
        public Transform elementContainer;
        public List<Element> elements = new List<Element>();
        public Dictionary<ElementID, Element> dict_elements = new Dictionary<ElementID, Element>();
        public Element_Physical element_physical;
        public Element_Lightning element_lightning;
        public Element_Poison element_poison;
        public Element_Arcane element_arcane;
        public Element_Fire element_fire;
        [Header("Factions")]
        public Transform factionContainer;
        public List<Faction> factions = new List<Faction>();
        public Faction_Light faction_light;
        public Faction_Neutral faction_neutral;
        public Faction_Dark faction_dark;
        [Header("Fake Projectiles")]
        public Transform fakeProjectileContainer;
        /// <summary>
        /// Private, so CreateFakeProjectile is the only way to use these templates. Each call
        /// clones one instead of handing out the stored object.
        /// </summary>
        private Dictionary<FakeProjectileID, FakeProjectile> dict_fakeProjectiles = new Dictionary<FakeProjectileID, FakeProjectile>();
        [Header("Floating Text Profiles")]
        public FloatingTextProfile floatingTextProfile_creatureNameSlain;
        public FloatingTextProfile floatingTextProfile_enemyReceivedDamage;
        public FloatingTextProfile floatingTextProfile_shieldBlocked;
        public FloatingTextProfile floatingTextProfile_goldCollected;
        public FloatingTextProfile floatingTextProfile_soulReceived;
        public FloatingTextProfile floatingTextProfile_keyReceived;
        public FloatingTextProfile floatingTextProfile_stunned;
        public FloatingTextProfile floatingTextProfile_creatureReceivedHealing;
        public FloatingTextProfile floatingTextProfile_kittenRescued;
        [Header("Game Modes")]
        public Transform gameModeContainer;
        public List<GameMode> gameModes = new List<GameMode>();
        public Dictionary<GameModeID, GameMode> dict_gameModes = new Dictionary<GameModeID, GameMode>();
        [Header("Game States")]
        public GameState_ShowingTitleScreen gameState_showingTitleScreen;
        public GameState_UsingMainMenu gameState_usingMainMenu;
        public GameState_UsingInputPrompt gameState_usingInputPrompt;
        public GameState gameState_creatingDungeonRoom;
        public GameState_RompingThroughDungeon gameState_rompingThroughDungeon;
        public GameState gameState_connectingToLobbyServer;
        public GameState gameState_connectedToLobbyServer;
        public GameState gameState_viewingLobbyUI;
        public GameState gameState_createGameOnGameServer_connectingToGameServer;
        public GameState gameState_createGameOnGameServer_connectedToGameServer;
        public GameState gameState_joiningNetworkGame;
        public GameState gameState_connectedToNetworkGame;
        public GameState gameState_dungeonRoomEditor_creatingRoom;
        public GameState gameState_dungeonRoomEditor_savingToDisk;
        public GameState gameState_dungeonRoomEditor_retrievingDungeonRoomFilenames;
        public GameState gameState_dungeonRoomEditor_choosingMonsterPrefab;
        public GameState gameState_gameSetup_loadingCharacters;
        public GameState gameState_savingCharacterToDisk;
        public GameState gameState_transitioningToDungeonRoom;
        public GameState_PlayerViewingCreatureInventory gameState_playerViewingCreatureInventory;
        public GameState_FadingOutToExitApp gameState_fadingOutToExitApp;
        public GameState_ListeningForKeyCode gameState_listeningForKeyCode;
        public GameState_ReturningToTitleScreen gameState_returningToTitleScreen;
        public GameState_ListeningForControllerButton gameState_listeningForControllerButton;
        public GameState_ViewingAlertBox gameState_viewingAlertBox;
        public GameState_Singleplayer_Respawning gameState_singleplayer_respawning;
        public GameState_QuickSaving gameState_quickSaving;
        public GameState_QuickLoading gameState_quickLoading;
        public GameState gameState_network_startingServer;
        public GameState_RetrievingRelayServers gameState_retrievingRelayServers;
        public GameState_InitialisingAsNetworkHost gameState_initialisingAsNetworkHost;
        public GameState gameState_revealingGameSetupCanvas;
        public GameState gameState_usingGameSetupCanvas;
        public GameState_RetrievingInternetGameList gameState_retrievingInternetGameList;
        public GameState_WaitingForPlayersToLoadDungeonRoom gameState_waitingForPlayersToLoadDungeonRoom;
        public GameState gameState_usingLevelUpCanvas;
        public GameState_ShowingCutscene gameState_showingCutscene;
        public GameState gameState_promptingToSkipCutscene;
        public GameState_UsingTouchscreenConfigurator gameState_usingTouchscreenConfigurator;
        public GameState gameState_usingControllerDebugger;
        public GameState_UsingFeedbackWindow gameState_usingFeedbackWindow;
        public GameState_PausingDueToDisconnectedController gameState_pausingDueToDisconnectedController;
        public GameState_ForceQuittingDueToError gameState_forceQuittingDueToError;
        public GameState_HandshakingWithServer gameState_handshakingWithServer;
        public GameState_Disconnected gameState_disconnected;
        public GameState_DownloadingLanguage gameState_downloadingLanguage;
        [Header("Gibs & Gib Containers")]
        public Transform gibContainerContainer;
        public List<Gib> gibs = new List<Gib>();
        public Dictionary<GibID, Gib> dict_gibs = new Dictionary<GibID, Gib>();
        /// <summary>
        /// treasureGibPrefabs is cleared on every rebuild before each GibContainer child receives
        /// this database. RandomTreasureGibPrefab indexes it with a random draw, so it must be
        /// non-empty by then.
        /// </summary>
        [Header("Gibs - Treasure")]
        public List<Gib_Treasure> treasureGibPrefabs = new List<Gib_Treasure>();
        [Header("Gibs - Canister")]
        public Gib_Canister gibPrefab_canister;
        public GibContainer gibContainer_glassShards;
        [Header("Gibs - Flail")]
        public Gib_Debris gibPrefab_flailBall;
        public Gib_Debris gibPrefab_flailChainLink;
        [Header("Gibs - Hearts")]
        public Gib_Treasure gib_smallHeart;
        public float heartHopperDuration;
        public float heartHopperStrength;
        [Header("Gibs - Souls")]
        public Gib_Soul soulGibPrefab;
        [Header("Gore Sounds")]
        public SoundEffectProfile[] goreSounds_punch;
        public SoundEffectProfile[] goreSounds_squish;
        public SoundEffectProfile[] goreSounds_splash;
        public SoundEffectProfile[] goreSounds_pummel;
        public SoundEffectProfile[] goreSounds_break;
        [Header("Hunter Marks")]
        public HunterMark hunterMarkPrefab;
        public List<HunterMark> availableHunterMarks = new List<HunterMark>();
        /// <summary>
        /// RebuildDatabase overwrites this list with a fixed set of twelve InControl control types,
        /// so values set in the inspector do not survive a rebuild.
        /// </summary>
        [Header("InControl InputControlTypes")]
        public List<InputControlType> inControlInputControlTypes_axes = new List<InputControlType>();
        [Header("Input Device Buttons")]
        public InputDeviceButton inputDeviceButton_null;
        [Header("Input Device Button Profiles")]
        public Transform inputDeviceButtonProfileContainer;
        public List<InputDeviceButtonProfile> inputDeviceButtonProfiles = new List<InputDeviceButtonProfile>();
        public Dictionary<InputDeviceButtonID, InputDeviceButtonProfile> dict_inputDeviceButtonIDs_inputDeviceButtonProfiles = new Dictionary<InputDeviceButtonID, InputDeviceButtonProfile>();
        [Header("Input Device Glyph Profiles")]
        public InputDeviceGlyphProfile glyphProfile_touchscreenBack;
        public InputDeviceGlyphProfile glyphProfile_touchscreenForward;
        public InputDeviceGlyphProfile glyphProfile_touchscreenConfirm;
        public InputDeviceGlyphProfile glyphProfile_touchscreenPlus;
        public InputDeviceGlyphProfile glyphProfile_touchscreenMinus;
        public InputDeviceGlyphProfile glyphProfile_touchscreenClose;
        public InputDeviceGlyphProfile glyphProfile_touchscreenReload;
        public InputDeviceGlyphProfile glyphProfile_touchscreenCog;
        public InputDeviceGlyphProfile glyphProfile_touchscreenPlay;
        public InputDeviceGlyphProfile glyphProfile_touchscreenDPad;
        public InputDeviceGlyphProfile glyphProfile_touchscreenWarning;
        public InputDeviceGlyphProfile glyphProfile_touchscreenExternal;
        public InputDeviceGlyphProfile glyphProfile_touchscreenAtomicHazard;
        public InputDeviceGlyphProfile glyphProfile_touchscreenInspect;
        [Header("Input Device Prefabs")]
        public Transform inputDevicePrefabContainer;
        public List<InputDevice> inputDevicePrefabs = new List<InputDevice>();
        public Dictionary<InputDeviceID, InputDevice> dict_inputDeviceIDs_inputDevicePrefabs = new Dictionary<InputDeviceID, InputDevice>();
        public InputDevice_Touchscreen inputDevicePrefab_touchscreen;
        [Header("Interact Button Sprites")]
        public Sprite interactSprite_hand;
        public Sprite interactSprite_talk;
        public Sprite interactSprite_inspect;
        [Header("Inventory Item Description Profiles")]
        public InventoryItemDescriptionProfile inventoryItemDescriptionProfile_singleplayerTooltip;
        public InventoryItemDescriptionProfile inventoryItemDescriptionProfile_inventoryCanvasMenu;
        [Header("Inventory Item Profiles")]
        public Transform inventoryItemProfileContainer;
        [Header("Item Tiers")]
        public Transform itemTierContainer;
        public List<ItemTier> itemTiers = new List<ItemTier>();
        public Dictionary<ItemTierID, ItemTier> dict_itemTiers = new Dictionary<ItemTierID, ItemTier>();
        public ItemTier itemTier_1;
        public ItemTier itemTier_2;
        public ItemTier itemTier_3;
        public ItemTier itemTier_4;
        public ItemTier itemTier_5;
        [Header("Keyboard Profiles")]
        public KeyboardProfile keyboardProfilePrefab;
        [Header("Kitten Sounds")]
        public SoundEffectProfile[] kittenSounds_curious;
        public SoundEffectProfile[] kittenSounds_distressed;
        public SoundEffectProfile[] kittenSounds_distressed_long;
        public SoundEffectProfile[] kittenSounds_hurt;
        public SoundEffectProfile[] kittenSounds_loud;
        public SoundEffectProfile[] kittenSounds_neutral;
        public SoundEffectProfile[] kittenSounds_quiet;
        public SoundEffectProfile[] kittenSounds_homeRoomSqueaks;
        [Header("Knockback Profiles")]
        public Transform knockbackProfileContainer;
        public Dictionary<KnockbackProfileID, KnockbackProfile> knockbackProfiles = new Dictionary<KnockbackProfileID, KnockbackProfile>();
        [Header("Languages")]
        public Transform languageContainer;
        public List<Language> languages = new List<Language>();
        /// <summary>
        /// Keyed by Unity's SystemLanguage. Two languages sharing a SystemLanguage make the rebuild
        /// throw on Add.
        /// </summary>
        public Dictionary<SystemLanguage, Language> dict_systemLanguages_languages = new Dictionary<SystemLanguage, Language>();
        /// <summary>
        /// Keyed by each language's isoCode and read by GetLanguageByIsoCode. Codes must be unique
        /// across languages.
        /// </summary>
        public Dictionary<string, Language> dict_isoCodes_languages = new Dictionary<string, Language>();
        public Language defaultLanguage;
        public Language language_english;
        public Language language_chineseSimplified;
        [Header("Language Strings")]
        public Transform languageStringContainer;
        public List<LanguageString> languageStrings = new List<LanguageString>();
        public Dictionary<string, LanguageString> dict_stringIDs_languageStrings = new Dictionary<string, LanguageString>();
        /// <summary>
        /// Keyed by each group's Name, so groups enumerate in string-sorted order rather than
        /// hierarchy order. A repeated name throws on Add.
        /// </summary>
        public SortedList<string, LanguageStringGroup> languageStringGroups = new SortedList<string, LanguageStringGroup>();
        /// <summary>
        /// Returned by GetLanguageString for unknown ids, so callers get an object instead of null
        /// as long as this field is assigned.
        /// </summary>
        public LanguageString nullLanguageString;
        [Header("Leaf Shield")]
        public LeafShieldBehaviour leafShieldBehaviour;
        public FakeProjectile leafFakeProjectile;
        [Header("Lightning Bolts")]
        public Transform lightningBoltContainer;
        public List<LightningBolt> lightningBolts = new List<LightningBolt>();
        [Header("Lightning Bolt Group")]
        public LightningBoltGroup lightningBoltGroupPrefab;
        [Header("Locked Area Profiles")]
        public Transform lockedAreaProfileContainer;
        public List<LockedAreaProfile> lockedAreaProfiles = new List<LockedAreaProfile>();
        public Dictionary<LockedAreaID, LockedAreaProfile> dict_lockedAreaProfiles = new Dictionary<LockedAreaID, LockedAreaProfile>();
        [Header("Logos")]
        public Sprite logo_gitHubMark;
        public Sprite logo_discord;
        public Sprite logo_twitter;
        public Sprite logo_qq;
        [Header("Magnetism Puller")]
        public MagnetismPuller magnetismPuller;
        [Header("Master Network Info")]
        public MasterNetworkInfo masterNetworkInfo;
        [Header("Modifier Color Profiles")]
        public ModifierColorProfile modifierColorProfile_default;
        public ModifierColorProfile modifierColorProfile_special;
        public ModifierColorProfile modifierColorProfile_whiteText;
        public ModifierColorProfile modifierColorProfile_brownFlavour;
        public ModifierColorProfile modifierColorProfile_goldValue;
        public ModifierColorProfile modifierColorProfile_quantity;
        public ModifierColorProfile modifierColorProfile_inspectForDetails;
        [Header("Mr Bigguns")]
        public SoundEffectProfile[] mrBiggunsSounds_meow;
        [Header("Offerings")]
        public ParticleSystem offeringCurseSmokeParticles_black;
        public Transform offeringProfileContainer;
        public Dictionary<OfferingID, OfferingProfile> dict_offeringProfiles = new Dictionary<OfferingID, OfferingProfile>();
        /// <summary>
        /// Maps a group id to the OfferingGroup that collects every active profile whose
        /// GroupOfferingID equals it.
        /// </summary>
        public Dictionary<OfferingID, OfferingGroup> dict_offeringGroups = new Dictionary<OfferingID, OfferingGroup>();
        /// <summary>
        /// Holds the same groups as dict_offeringGroups, in the order each group id was first met.
        /// GetRandomOfferingGroup draws from it.
        /// </summary>
        public List<OfferingGroup> list_offeringGroups = new List<OfferingGroup>();
        [Header("Physics Materials")]
        public PhysicsMaterial2D physicsMaterial_roomModifier_bouncy;
        [Header("Platforms")]
        public Transform platformContainer;
        public Dictionary<PlatformID, Platform> dict_platforms = new Dictionary<PlatformID, Platform>();
        [Header("Players")]
        public Player playerPrefab;
        [Header("Play New Game Person Icons")]
        public Sprite[] playNewGamePersonIcons;
        [Header("Potion Sounds")]
        public SoundEffectProfile potionSound_drink;
        public SoundEffectProfile[] potionSounds_gulp;
        public SoundEffectProfile potionSound_purchase;
        public SoundEffectProfile potionSound_drinkError;
        [Header("Projectiles")]
        public Transform projectileContainer;
        public List<Projectile> projectiles = new List<Projectile>();
        public Dictionary<ProjectileID, Projectile> dict_projectiles = new Dictionary<ProjectileID, Projectile>();
        public Projectile projectile_arrow;
        public Projectile projectile_fireball;
        public Projectile projectile_fireball_poison;
        public Projectile projectile_stunBomb;
        public Projectile projectile_grenade;
        public Projectile projectile_firewave;
        [Header("Projectile Shield")]
        public ProjectileShield projectileShield;
        [Header("Projectile Sizes")]
        public Transform projectileSizeContainer;
        public List<ProjectileSize> projectileSizes = new List<ProjectileSize>();
        public Dictionary<ProjectileSizeID, ProjectileSize> dict_projectileSizes = new Dictionary<ProjectileSizeID, ProjectileSize>();
        public ProjectileSize projectileSize_tiny;
        public ProjectileSize projectileSize_small;
        public ProjectileSize projectileSize_regular;
        public ProjectileSize projectileSize_large;
        public ProjectileSize projectileSize_huge;
        [Header("Rarities")]
        public Transform rarityContainer;
        public List<Rarity> rarities = new List<Rarity>();
        public Dictionary<RarityID, Rarity> dict_rarities = new Dictionary<RarityID, Rarity>();
        /// <summary>
        /// Not written by any method of this class. GetRarityTierCombo falls back to the entry
        /// under RarityTierComboID.Null, so that key must be present.
        /// </summary>
        public Dictionary<RarityTierComboID, RarityTierCombo> rarityTierCombos = new Dictionary<RarityTierComboID, RarityTierCombo>();
        public List<RarityTierComboID> rarityTierComboIDs = new List<RarityTierComboID>();
        public Rarity rarity1;
        public Rarity rarity2;
        public Rarity rarity3;
        public Rarity rarity4;
        public Rarity rarity5;
        public Rarity rarity6;
        public Rarity rarity7;
        [Header("RenderTextureCameras")]
        public RenderTextureCamera[] renderTextureCameras;
        [Header("Scripted Sequences")]
        public Transform scriptedSequenceContainer;
        public Dictionary<ScriptedSequenceID, ScriptedSequence> dict_scriptedSequences = new Dictionary<ScriptedSequenceID, ScriptedSequence>();
        [Header("Scythe")]
        public Vector3 scytheEulers_idle;
        public Vector3 scytheEulers_up;
        public Vector3 scytheEulers_down;
        public float scytheDuration_goingUp;
        public float scytheDuration_goingDown;
        public float scytheDuration_down;
        public float scytheDuration_returningToIdle;
        public float scytheLeapDuration;
        /// <summary>
        /// These three rotations are recomputed from the scythe Euler angles above on every
        /// RebuildDatabase call. Editing the angles therefore takes effect only after the next
        /// rebuild.
        /// </summary>
        [Header("Scythe - Assigned @ Runtime")]
        public Quaternion scytheRotation_idle;
        public Quaternion scytheRotation_up;
        public Quaternion scytheRotation_down;
        [Header("Shields")]
        public Transform shieldContainer;
        public List<Shield> shields = new List<Shield>();
        public Dictionary<InventoryItemID, Shield> dict_inventoryItemIDs_shields = new Dictionary<InventoryItemID, Shield>();
        [Header("Skill Points")]
        public Color skillPointDotColor;
        [Header("SimpleItems")]
        public List<InventoryItemID> simpleItemIDs = new List<InventoryItemID>();
        /// <summary>
        /// Read by GetSimpleItemStructPrefabByID, which logs an error and returns null for a
        /// missing id. No method of this class adds to it.
        /// </summary>
        public Dictionary<InventoryItemID, SimpleItemStruct> dict_inventoryItemIDs_simpleItemStructs = new Dictionary<InventoryItemID, SimpleItemStruct>();
        /// <summary>
        /// Filled from inventory item profiles that have a non-Null simpleItemID, including
        /// inactive ones, because that pass has no activeSelf check.
        /// </summary>
        public Dictionary<InventoryItemID, InventoryItemProfile> dict_simpleItemProfiles = new Dictionary<InventoryItemID, InventoryItemProfile>();
        public List<SimpleItemStruct> runes = new List<SimpleItemStruct>();
        /// <summary>
        /// GetRandomPotionProfile draws from this list, so it must be non-empty whenever that
        /// method is called.
        /// </summary>
        public List<SimpleItemStruct> potions = new List<SimpleItemStruct>();
        public List<SimpleItemStruct> simpleItems = new List<SimpleItemStruct>();
        [Header("Soul Groups")]
        public SoulGroup soulGroup;
        public List<SoulGroup> availableSoulGroups = new List<SoulGroup>();
        [Header("Sound Effect Instance")]
        public SoundEffectInstance soundEffectInstancePrefab;
        [Header("Sound Effect Profiles")]
        public SoundEffectProfile footstepBloodSoundProfile;
        public SoundEffectProfile electricityHitSoundProfile;
        public SoundEffectProfile meleeWeaponHitBlockSoundProfile;
        public SoundEffectProfile playerReceiveDamageSoundProfile;
        public SoundEffectProfile lightningCastSoundProfile;
        public SoundEffectProfile pinwheelShiftSoundProfile;
        public SoundEffectProfile pinwheelDealDamageSoundProfile;
        public SoundEffectProfile poisonReceiveSoundProfile;
        public SoundEffectProfile filterClickSoundProfile;
        [Header("Status Indicators")]
        public Transform statusIndicatorContainer;
        public StatusIndicator statusIndicator_stunned;
        public List<StatusIndicatorID> statusIndicatorIDsToRemove = new List<StatusIndicatorID>();
        public Dictionary<StatusIndicatorID, List<StatusIndicator>> statusIndicatorPools = new Dictionary<StatusIndicatorID, List<StatusIndicator>>();
        [Header("Storm Cloud Behaviour")]
        public StormCloudBehaviour stormCloudBehaviour;
        [Header("Tabs")]
        public Sprite tabSprite_videoTouchscreen;
        public TabProfile tabProfile_options_video;
        public TabProfile tabProfile_merchant_buyback;
        [Header("Tags")]
        public Dictionary<TagID, string> tags = new Dictionary<TagID, string>();
        [Header("Task Profiles")]
        public Transform taskProfileContainer;
        public Dictionary<TaskID, TaskProfile> dict_taskProfiles = new Dictionary<TaskID, TaskProfile>();
        /// <summary>
        /// dict_tasks backs GetTask, which returns null for an unknown TaskID. No method of this
        /// class adds to it.
        /// </summary>
        [Header("Tasks")]
        public Dictionary<TaskID, Task> dict_tasks = new Dictionary<TaskID, Task>();
        public List<Task> list_tasks = new List<Task>();
        public Dictionary<InventoryItemID, List<Task>> dict_inventoryItemIDs_relatedTasks = new Dictionary<InventoryItemID, List<Task>>();
        public Dictionary<ushort, List<Task>> dict_roomNumbers_relatedTasks = new Dictionary<ushort, List<Task>>();
        public List<Task> list_gameOver_relatedTasks = new List<Task>();
        public List<Task> list_acquiredWeapon_relatedTasks = new List<Task>();
        public List<Task> list_acquiredShield_relatedTasks = new List<Task>();
        public List<Task> list_revival_relatedTasks = new List<Task>();
        public List<Task> list_shieldBlock_relatedTasks = new List<Task>();
        public Dictionary<CreatureBodyID, Task> dict_unlockCharacter_relatedTasks = new Dictionary<CreatureBodyID, Task>();
        [Header("Teleport Trail")]
        public TeleportTrail teleportTrailPrefab;
        public CreatureBodyProfile teleportTrail_fallbackCreatureBodyProfile;
        [Header("Temporary Items")]
        public Transform temporaryItemContainer;
        public List<TemporaryItem> temporaryItems = new List<TemporaryItem>();
        public Dictionary<TemporaryItemID, TemporaryItem> dict_temporaryItems = new Dictionary<TemporaryItemID, TemporaryItem>();
        public Dictionary<TemporaryItemID, List<TemporaryItem>> temporaryItemPool = new Dictionary<TemporaryItemID, List<TemporaryItem>>();
        [Header("Touchscreen Combat Button Profiles")]
        public TouchscreenCombatButtonProfile touchscreenCombatButtonProfile_shield;
        public TouchscreenCombatButtonProfile touchscreenCombatButtonProfile_attack;
        public TouchscreenCombatButtonProfile touchscreenCombatButtonProfile_jump;
        [Header("Trap Groups")]
        public Transform trapGroupContainer;
        public List<TrapGroup> trapGroups = new List<TrapGroup>();
        public TrapGroup trapGroup_pinwheels;
        public TrapGroup trapGroup_spikes;
        public TrapGroup trapGroup_elementalSpinners;
        [Header("Treasure Chest Fake Objects")]
        public Transform treasureChestFakeObjectContainer;
        [Header("Vessel Intensity Profiles")]
        public List<VesselIntensityProfile> list_vesselIntensityProfiles = new List<VesselIntensityProfile>();
        public Dictionary<VesselIntensity, VesselIntensityProfile> dict_vesselIntensityProfiles = new Dictionary<VesselIntensity, VesselIntensityProfile>();
        [Header("Weapon AI Profile")]
        public WeaponAIProfile weaponAIProfile_null;
        [Header("Weapons")]
        public Transform weaponContainer;
        public List<Weapon> weapons = new List<Weapon>();
        public Dictionary<InventoryItemID, Weapon> dict_inventoryItemIDs_weapons = new Dictionary<InventoryItemID, Weapon>();
        [Header("Weapon Wheel 2")]
        public WeaponWheel2 weaponWheel2;
        public SoundEffectProfile weaponWheel2_sound_open;
        public SoundEffectProfile weaponWheel2_sound_close;
        [Header("Wisp Behaviour")]
        public WispBehaviour wispBehaviourPrefab;

        /// <summary>
        /// Takes the last pooled exclamation when one is available, removing it from
        /// availableCreatureExclamations. It clones creatureExclamationPrefab only when the pool is
        /// empty. Popping from the end means RemoveAt never shifts the rest of the list. Example:
        /// with three pooled entries, index 2 is returned and two remain; with none, every call
        /// creates a fresh instance.
        /// </summary>
        public CreatureExclamation CreateNewCreatureExclamation() {
            CreatureExclamation ce;
            int ceCount = availableCreatureExclamations.Count;
            if (ceCount > 0) {
                int index = ceCount - 1;
                ce = availableCreatureExclamations[index];
                availableCreatureExclamations.RemoveAt(index);
            } else {
                ce = Instantiate<CreatureExclamation>(creatureExclamationPrefab);
            }
            return ce;
        }
        /// <summary>
        /// Maps the three handled FactionID values to the dedicated faction_light, faction_neutral
        /// and faction_dark fields rather than searching the factions list, so those three fields
        /// must be assigned in the inspector.
        /// </summary>
        public Faction GetFactionByID(FactionID factionID) {
            if (factionID == FactionID.Light) return faction_light;
            else if (factionID == FactionID.Neutral) return faction_neutral;
            else if (factionID == FactionID.Dark) return faction_dark;
            // Any other FactionID is logged as an error and yields null, so callers receive no
            // faction rather than an exception.
            Debug.LogError("ERROR: GetFactionByID has no case for " + factionID);
            return null;
        }
        /// <summary>
        /// Picks one prefab from treasureGibPrefabs using the shared game.seedFactory_generic, so
        /// every read advances that seed stream and two reads can differ. The drawn value is used
        /// directly as a list index, so the list must be non-empty and the draw must stay below
        /// Count.
        /// </summary>
        public Gib_Treasure RandomTreasureGibPrefab { get {
            int randomInt = game.seedFactory_generic.GetRandomInt(0, treasureGibPrefabs.Count);
            return treasureGibPrefabs[randomInt];
        } }
        /// <summary>
        /// Returns Global when it is set and not destroyed. Otherwise it searches the scene for the
        /// object tagged Database and returns that object's Database component. The search result
        /// is not stored in Global, so every call made before OnAwake repeats the search. An object
        /// with that tag must exist, or GetComponent is called on null.
        /// </summary>
        public static Database GetDatabase() {
            Database db = Database.Global;
            if (!db) return GameObject.FindWithTag("Database").GetComponent<Database>();
            return db;
        }
        /// <summary>
        /// The first instance claims Global and builds all registries. Any later instance destroys
        /// its own GameObject and returns before touching shared state.
        /// </summary>
        public void OnAwake() {
            if (Database.Global) {
                // Destroy takes effect only at the end of the frame. The early return is what
                // keeps a duplicate from overwriting Global or rebuilding the shared collections
                // in the meantime.
                Destroy(this.gameObject);
                return;
            }
            // Global is assigned before RebuildDatabase, so any GetDatabase call reached during
            // the rebuild returns this instance without a tag search.
            Database.Global = this;
            this.RebuildDatabase();

            // These containers are passed to SetInactiveIfNeeded only after RebuildDatabase has
            // read their children. The activeSelf checks inside the rebuild read each child's own
            // flag, which does not follow its parent's state, so this ordering does not change
            // what gets registered.
            this.creatureBodyContainer.SetInactiveIfNeeded();
            this.dungeonRoomObjectContainer.SetInactiveIfNeeded();
            this.dungeonRoomSkinContainer.SetInactiveIfNeeded();
            this.lightningBoltContainer.SetInactiveIfNeeded();
            this.shieldContainer.SetInactiveIfNeeded();
            this.weaponContainer.SetInactiveIfNeeded();
            this.decalGroupContainer.SetInactiveIfNeeded();
            this.statusIndicatorContainer.SetInactiveIfNeeded();
            this.temporaryItemContainer.SetInactiveIfNeeded();
            this.db2.potionObjectContainer.SetInactiveIfNeeded();
            this.fakeProjectileContainer.SetInactiveIfNeeded();
        }
        /// <summary>
        /// Refreshes every registry from the scene hierarchy. Each block that fills a collection
        /// clears it first, so calling this again replaces entries rather than appending them. Each
        /// child must carry the component its block reads; otherwise GetComponent returns null and
        /// the next field access throws. Dictionary.Add throws on a repeated key, so ids within a
        /// container must be unique, and a duplicate stops the rebuild partway with later
        /// registries left unfilled. Children are read whatever their own active flag, unless the
        /// block checks activeSelf.
        /// </summary>
        public void RebuildDatabase() {
            // The player prefab's input action list and dictionary are rebuilt in edit mode too.
            // Disabling touch areas and the level-up creature lines happens only while
            // Application.isPlaying is true, while snapping touch areas to pivots runs in both
            // modes.
            this.playerPrefab.RebuildInputActionListAndDictionary();
            if (Application.isPlaying) {
                this.playerPrefab.SetTouchAreasEnabled(false);
                this.playerPrefab.levelUpCreatureLines.SetInactiveIfNeeded();
            }
            this.playerPrefab.SnapTouchAreasToPivots();

            // These static helpers receive this database and run before the container loops below.
            // Later helpers (Curse, DamageProfile, VesselIntensityProfile, RarityTierCombo,
            // Reward, SimpleItemStruct, Tag, Task) sit after particular loops, so moving a call
            // changes which rebuilt collections are already current when it runs.
            Blessing.RebuildBlessingsForDatabase(this);
            Debuff.RebuildDebuffsForDatabase(this);
            ItemModifier.RebuildForDatabase(this);
            OfferingEffect.RebuildForDatabase(this);
            RacialTrait.RebuildRacialTraitsForDatabase(this);
            RoomModifier.RebuildRoomModifiersForDatabase(this);
            Skill.RebuildSkillsForDatabase(this);

            this.dict_skillProfiles.Clear();
            foreach (Transform t in this.skillProfileContainer) {
                SkillProfile sp = t.GetComponent<SkillProfile>();
                this.dict_skillProfiles.Add(sp.skillID, sp);
            }
            this.bosses.Clear();
            this.dict_bosses.Clear();
            foreach (Transform t in this.bossContainer) {
                Boss b = t.GetComponent<Boss>();
                this.bosses.Add(b);
                this.dict_bosses.Add(b.id, b);
            }
            this.buffProfiles.Clear();
            this.debuffProfiles.Clear();
            // Only profiles with a non-Null debuffID are registered, keyed by that id. Profiles
            // whose debuffID is Null are skipped, and this loop adds nothing to buffProfiles.
            foreach (Transform t in this.buffProfileContainer) {
                BuffProfile bp = t.GetComponent<BuffProfile>();
                if (bp.debuffID != DebuffID.Null) {
                    this.debuffProfiles.Add(bp.debuffID, bp);
                }
            }
            this.characterClasses.Clear();
            this.dict_characterClasses.Clear();
            foreach (Transform t in this.characterClassContainer) {
                CharacterClass cc = t.GetComponent<CharacterClass>();
                this.characterClasses.Add(cc);
                this.dict_characterClasses.Add(cc.id, cc);
            }
            this.dict_chatPanelMessageTypes_chatPanelMessageProfiles.Clear();
            foreach (Transform t in this.chatPanelMessageProfileContainer) {
                ChatPanelMessageProfile cmp = t.GetComponent<ChatPanelMessageProfile>();
                this.dict_chatPanelMessageTypes_chatPanelMessageProfiles.Add(cmp.type, cmp);
            }
            // The controller profile prefab rebuilds its button bindings once per rebuild, in edit
            // mode as well as Play mode.
            this.controllerProfilePrefab.RebuildButtonBindings();

            this.dict_coreAttributeProfiles.Clear();
            foreach (Transform t in this.coreAttributeProfileContainer) {
                CoreAttributeProfile cap = t.GetComponent<CoreAttributeProfile>();
                this.dict_coreAttributeProfiles.Add(cap.id, cap);
            }
            this.creatureBodies.Clear();
            this.creatureBodiesForRandomEnemyScramble.Clear();
            this.dict_creatureBodies.Clear();
            // Only active children with a non-Null id are registered. Example: an active Null-id
            // body and an inactive body are both skipped, while an active body with
            // canBeChosenForRandomEnemyScramble set lands in creatureBodies, dict_creatureBodies
            // and the scramble list.
            foreach (Transform t in this.creatureBodyContainer) {
                if (t.gameObject.activeSelf) {
                    CreatureBody cb = t.GetComponent<CreatureBody>();
                    if (cb.id != CreatureBodyID.Null) {
                        this.creatureBodies.Add(cb);
                        if (cb.canBeChosenForRandomEnemyScramble) this.creatureBodiesForRandomEnemyScramble.Add(cb);
                        this.dict_creatureBodies.Add(cb.id, cb);
                    }
                }
            }
            this.creaturePrefabs.Clear();
            this.darkCreaturePrefabs_minor_airborne.Clear();
            this.bossCreaturePrefabs.Clear();
            this.dict_creaturePrefabs.Clear();
            // Every creature prefab, active or not, goes into creaturePrefabs and
            // dict_creaturePrefabs. Because of the else-if, a boss's only extra list is
            // bossCreaturePrefabs, even if it is dark, minor and airborne. Each non-boss prefab
            // needs a faction assigned, since faction.IsDark is read for all of them.
            foreach (Transform t in this.creaturePrefabContainer) {
                CreaturePrefab cp = t.GetComponent<CreaturePrefab>();
                this.creaturePrefabs.Add(cp);
                this.dict_creaturePrefabs.Add(cp.id, cp);
                if (cp.isBoss) this.bossCreaturePrefabs.Add(cp);
                else if (cp.faction.IsDark) {
                    if (cp.isMinor && cp.canSpawnInAir && cp.canBeChosenAsRandomMob) this.darkCreaturePrefabs_minor_airborne.Add(cp);
                }
            }
            // Creature states are keyed by id. GetCreatureStateByID indexes this dictionary
            // directly, so a state missing from the container throws when it is requested.
            this.dict_creatureStates.Clear();
            foreach (Transform t in this.creatureStateContainer) {
                CreatureState cs = t.GetComponent<CreatureState>();
                this.dict_creatureStates.Add(cs.id, cs);
            }
            Curse.RebuildCursesForDatabase(this);

            this.dict_keyCodes_customKeyCodes.Clear();
            foreach (Transform t in this.customKeyCodeContainer) {
                CustomKeyCode ckc = t.GetComponent<CustomKeyCode>();
                this.dict_keyCodes_customKeyCodes.Add(ckc.keyCode, ckc);
            }
            DamageProfile.RebuildDamageProfilesForDatabase(this);
            // The keyboard profile prefab rebuilds its key code bindings after
            // dict_keyCodes_customKeyCodes has been refilled, so any custom key codes it consults
            // are current.
            this.keyboardProfilePrefab.RebuildKeyCodeBindings();

            this.decals.Clear();
            this.dict_decals.Clear();
            // decals and dict_decals are cleared before each DecalGroup child's RebuildForDatabase
            // receives this database. This method adds nothing to them itself, and
            // GetDecalPrefabByID indexes dict_decals directly.
            foreach (Transform t in this.decalGroupContainer) {
                t.GetComponent<DecalGroup>().RebuildForDatabase(this);
            }
            this.difficultyModes.Clear();
            this.dict_difficultyModes.Clear();
            foreach (Transform t in this.difficultyModeContainer) {
                DifficultyMode dm = t.GetComponent<DifficultyMode>();
                this.difficultyModes.Add(dm);
                this.dict_difficultyModes.Add(dm.id, dm);
            }
            this.dungeonRoomObjects.Clear();
            this.dict_dungeonRoomObjects.Clear();
            this.traps.Clear();
            // Every child is registered by id. Children whose component is a Trap, including
            // subclasses, are also collected into traps, which is separate from the trapGroups
            // list used by the random trap pickers.
            foreach (Transform t in this.dungeonRoomObjectContainer) {
                DungeonRoomObject dro = t.GetComponent<DungeonRoomObject>();
                this.dungeonRoomObjects.Add(dro);
                this.dict_dungeonRoomObjects.Add(dro.id, dro);
                if (dro is Trap) {
                    Trap trap = (Trap)dro;
                    this.traps.Add(trap);
                }
            }
            this.gibs.Clear();
            this.dict_gibs.Clear();
            this.treasureGibPrefabs.Clear();
            // gibs, dict_gibs and treasureGibPrefabs are cleared together before each GibContainer
            // child receives this database. This method adds nothing to them itself, so
            // GetGibPrefabByID and RandomTreasureGibPrefab see only what those calls leave.
            foreach (Transform t in this.gibContainerContainer) {
                t.GetComponent<GibContainer>().RebuildForDatabase(this);
            }
            this.dict_dungeonRoomIDs_dungeonRoomProfiles.Clear();
            // Only active profiles with a non-Null roomID are registered. A room disabled in the
            // hierarchy is therefore reported as missing by GetDungeonRoomProfileByRoomID.
            foreach (Transform t in this.dungeonRoomProfileContainer) {
                if (t.gameObject.activeSelf) {
                    DungeonRoomProfile drp = t.GetComponent<DungeonRoomProfile>();
                    if (drp.roomID != DungeonRoomID.Null) {
                        this.dict_dungeonRoomIDs_dungeonRoomProfiles.Add(drp.roomID, drp);
                    }
                }
            }
            this.dungeonRoomSkins.Clear();
            this.dict_roomSkins.Clear();
            foreach (Transform t in this.dungeonRoomSkinContainer) {
                DungeonRoomSkin drs = t.GetComponent<DungeonRoomSkin>();
                this.dungeonRoomSkins.Add(drs);
                this.dict_roomSkins.Add(drs.id, drs);
            }
            // Segments and sequences are stored through db2. Segments are keyed by id, and a
            // repeated id throws on Add.
            this.db2.dict_dungeonRoomSegments.Clear();
            foreach (Transform t in this.db2.dungeonRoomSegmentContainer) {
                DungeonRoomSegment drs = t.GetComponent<DungeonRoomSegment>();
                this.db2.dict_dungeonRoomSegments.Add(drs.id, drs);
            }
            this.db2.dungeonRoomSequences.Clear();
            this.db2.dict_dungeonRoomSequences.Clear();
            // Each sequence runs RebuildParts before being registered, so its parts are rebuilt
            // every time the database is.
            foreach (Transform t in this.db2.dungeonRoomSequenceContainer) {
                DungeonRoomSequence drs = t.GetComponent<DungeonRoomSequence>();
                drs.RebuildParts();
                this.db2.dungeonRoomSequences.Add(drs);
                this.db2.dict_dungeonRoomSequences.Add(drs.id, drs);
            }
            this.elements.Clear();
            this.dict_elements.Clear();
            foreach (Transform t in this.elementContainer) {
                Element e = t.GetComponent<Element>();
                this.elements.Add(e);
                this.dict_elements.Add(e.id, e);
            }
            this.factions.Clear();
            foreach (Transform t in this.factionContainer) {
                Faction f = t.GetComponent<Faction>();
                this.factions.Add(f);
            }
            this.dict_fakeProjectiles.Clear();
            foreach (Transform t in this.fakeProjectileContainer) {
                FakeProjectile fp = t.GetComponent<FakeProjectile>();
                this.dict_fakeProjectiles.Add(fp.fakeProjectileID, fp);
            }
            // Only active game modes are registered. GetGameModeByID indexes directly, so
            // requesting a disabled mode throws.
            this.gameModes.Clear();
            this.dict_gameModes.Clear();
            foreach (Transform t in this.gameModeContainer) {
                if (t.gameObject.activeSelf) {
                    GameMode gm = t.GetComponent<GameMode>();
                    this.gameModes.Add(gm);
                    this.dict_gameModes.Add(gm.id, gm);
                }
            }
            // The four directions of the left stick, the right stick and the D-pad, twelve entries
            // in all, added in a fixed order on every rebuild.
            List<InputControlType> axes = this.inControlInputControlTypes_axes;
            axes.Clear();
            axes.Add(InputControlType.LeftStickUp);
            axes.Add(InputControlType.LeftStickDown);
            axes.Add(InputControlType.LeftStickLeft);
            axes.Add(InputControlType.LeftStickRight);
            axes.Add(InputControlType.RightStickUp);
            axes.Add(InputControlType.RightStickDown);
            axes.Add(InputControlType.RightStickLeft);
            axes.Add(InputControlType.RightStickRight);
            axes.Add(InputControlType.DPadUp);
            axes.Add(InputControlType.DPadDown);
            axes.Add(InputControlType.DPadLeft);
            axes.Add(InputControlType.DPadRight);
            this.inputDeviceButtonProfiles.Clear();
            this.dict_inputDeviceButtonIDs_inputDeviceButtonProfiles.Clear();
            foreach (Transform t in this.inputDeviceButtonProfileContainer) {
                InputDeviceButtonProfile idbp = t.GetComponent<InputDeviceButtonProfile>();
                this.inputDeviceButtonProfiles.Add(idbp);
                this.dict_inputDeviceButtonIDs_inputDeviceButtonProfiles.Add(idbp.buttonID, idbp);
            }
            this.inputDevicePrefabs.Clear();
            this.dict_inputDeviceIDs_inputDevicePrefabs.Clear();
            // This block tolerates children without an InputDevice component and skips devices
            // whose id is Null. LinkButtons runs on each kept device before it is added to the
            // list and dictionary.
            foreach (Transform t in this.inputDevicePrefabContainer) {
                InputDevice inputDevice = t.GetComponent<InputDevice>();
                if (inputDevice && inputDevice.id != InputDeviceID.Null) {
                    inputDevice.LinkButtons();
                    this.inputDevicePrefabs.Add(inputDevice);
                    this.dict_inputDeviceIDs_inputDevicePrefabs.Add(inputDevice.id, inputDevice);
                }
            }
            // The input device container is switched only in Play mode, and only after its
            // children have been read and linked.
            if (Application.isPlaying) {
                this.inputDevicePrefabContainer.SetInactiveIfNeeded();
            }
            // This pass registers nothing. In Play mode it visits each active inventory item
            // profile and calls SetInactiveIfNeeded on the prefab of every left-panel icon pool
            // that is assigned, skipping pairs without a pool. In edit mode the loop body does
            // nothing.
            foreach (Transform t in this.inventoryItemProfileContainer) {
                InventoryItemProfile iip = t.GetComponent<InventoryItemProfile>();
                if (iip.gameObject.activeSelf) {
                    if (Application.isPlaying) {
                        foreach (ItemNameElementPair inep in iip.itemNameElementPairs) {
                            InventoryItemIconObjectPool objectPool = inep.leftPanelIconPool;
                            if (objectPool) {
                                objectPool.prefab.SetInactiveIfNeeded();
                            }
                        }
                    }
                }
            }
            this.itemTiers.Clear();
            this.dict_itemTiers.Clear();
            foreach (Transform t in this.itemTierContainer) {
                ItemTier it = t.GetComponent<ItemTier>();
                this.itemTiers.Add(it);
                this.dict_itemTiers.Add(it.id, it);
            }
            this.knockbackProfiles.Clear();
            foreach (Transform t in this.knockbackProfileContainer) {
                KnockbackProfile kbp = t.GetComponent<KnockbackProfile>();
                this.knockbackProfiles.Add(kbp.profileID, kbp);
            }
            this.languages.Clear();
            this.dict_systemLanguages_languages.Clear();
            this.dict_isoCodes_languages.Clear();
            // Each language is indexed two ways, by SystemLanguage and by isoCode, so a clash on
            // either value throws. GetLanguage does not use these dictionaries; it scans this list
            // by LanguageID.
            foreach (Transform t in this.languageContainer) {
                Language l = t.GetComponent<Language>();
                this.languages.Add(l);
                this.dict_systemLanguages_languages.Add(l.systemLanguage, l);
                this.dict_isoCodes_languages.Add(l.isoCode, l);
            }
            this.languageStrings.Clear();
            this.dict_stringIDs_languageStrings.Clear();
            this.languageStringGroups.Clear();
            // Strings sit two levels deep. Each child of languageStringContainer is a group,
            // registered under its Name, and each grandchild holding a LanguageString is one
            // string; other grandchildren are skipped. SetStringID runs before StringID is used as
            // the key, and keys must be unique across all groups, not just within one.
            foreach (Transform tg in this.languageStringContainer) {
                LanguageStringGroup lsg = tg.GetComponent<LanguageStringGroup>();
                this.languageStringGroups.Add(lsg.Name, lsg);
                foreach (Transform t in tg) {
                    LanguageString ls = t.GetComponent<LanguageString>();
                    if (ls) {
                        ls.SetStringID();
                        this.languageStrings.Add(ls);
                        this.dict_stringIDs_languageStrings.Add(ls.StringID, ls);
                    }
                }
            }
            this.lightningBolts.Clear();
            foreach (Transform t in this.lightningBoltContainer) {
                LightningBolt lb = t.GetComponent<LightningBolt>();
                this.lightningBolts.Add(lb);
            }
            this.lockedAreaProfiles.Clear();
            this.dict_lockedAreaProfiles.Clear();
            foreach (Transform t in this.lockedAreaProfileContainer) {
                LockedAreaProfile lap = t.GetComponent<LockedAreaProfile>();
                this.lockedAreaProfiles.Add(lap);
                this.dict_lockedAreaProfiles.Add(lap.id, lap);
            }
            this.dict_offeringProfiles.Clear();
            this.dict_offeringGroups.Clear();
            this.list_offeringGroups.Clear();
            // Only active offering children are read. Each profile is stored by offeringID and
            // appended to the group named by its GroupOfferingID, and a group is created the first
            // time its id appears. Example: profiles A and B in group X and C in group Y yield two
            // groups, X holding A then B and Y holding C, listed as X then Y.
            foreach (Transform t in this.offeringProfileContainer) {
                if (t.gameObject.activeSelf) {
                    OfferingProfile op = t.GetComponent<OfferingProfile>();
                    this.dict_offeringProfiles.Add(op.offeringID, op);
                    OfferingID groupID = op.GroupOfferingID;
                    if (!this.dict_offeringGroups.ContainsKey(groupID)) {
                        this.dict_offeringGroups.Add(groupID, new OfferingGroup(groupID));
                        this.list_offeringGroups.Add(this.dict_offeringGroups[groupID]);
                    }
                    this.dict_offeringGroups[groupID].offeringProfiles.Add(op);
                }
            }
            this.dict_platforms.Clear();
            foreach (Transform t in this.platformContainer) {
                Platform p = t.GetComponent<Platform>();
                this.dict_platforms.Add(p.id, p);
            }
            // The vessel intensity helper runs before the vessel extensions are refilled.
            // Extensions are read through database2, from active children only.
            VesselIntensityProfile.RebuildVesselIntensityProfilesForDatabase(this);
            this.database2.list_vesselExtensions.Clear();
            this.database2.dict_vesselExtensions.Clear();
            foreach (Transform t in this.database2.vesselExtensionContainer) {
                if (t.gameObject.activeSelf) {
                    VesselExtension ve = t.GetComponent<VesselExtension>();
                    this.database2.list_vesselExtensions.Add(ve);
                    this.database2.dict_vesselExtensions.Add(ve.id, ve);
                }
            }
            this.projectiles.Clear();
            this.dict_projectiles.Clear();
            foreach (Transform t in this.projectileContainer) {
                Projectile p = t.GetComponent<Projectile>();
                this.projectiles.Add(p);
                this.dict_projectiles.Add(p.projectileID, p);
            }
            this.projectileSizes.Clear();
            this.dict_projectileSizes.Clear();
            foreach (Transform t in this.projectileSizeContainer) {
                ProjectileSize ps = t.GetComponent<ProjectileSize>();
                this.projectileSizes.Add(ps);
                this.dict_projectileSizes.Add(ps.id, ps);
            }
            this.rarities.Clear();
            this.dict_rarities.Clear();
            foreach (Transform t in this.rarityContainer) {
                Rarity r = t.GetComponent<Rarity>();
                this.rarities.Add(r);
                this.dict_rarities.Add(r.id, r);
            }
            // This helper runs right after rarities and dict_rarities are refilled, and after
            // itemTiers, which were refilled earlier in this method.
            RarityTierCombo.RebuildForDatabase(this);
            // Every render texture camera reapplies its texture on each rebuild, in edit mode too.
            // The array must have no empty slots, because each element is dereferenced.
            for (int i = 0; i < this.renderTextureCameras.Length; i++) {
                this.renderTextureCameras[i].ReapplyRenderTextureOntoCamera();
            }
            // This helper receives db2 rather than this database.
            Reward.RebuildRewardsForDatabase(db2);
            this.dict_scriptedSequences.Clear();
            foreach (Transform t in this.scriptedSequenceContainer) {
                ScriptedSequence ss = t.GetComponent<ScriptedSequence>();
                this.dict_scriptedSequences.Add(ss.id, ss);
            }
            // The scythe rotations here and the staff rotations on db2 are converted from their
            // inspector Euler angles once per rebuild.
            this.scytheRotation_idle = Quaternion.Euler(this.scytheEulers_idle);
            this.scytheRotation_up = Quaternion.Euler(this.scytheEulers_up);
            this.scytheRotation_down = Quaternion.Euler(this.scytheEulers_down);
            this.db2.staffRotation_idle = Quaternion.Euler(this.db2.staffEulers_idle);
            this.db2.staffRotation_up = Quaternion.Euler(this.db2.staffEulers_up);
            this.db2.staffRotation_down = Quaternion.Euler(this.db2.staffEulers_down);
            this.shields.Clear();
            this.dict_inventoryItemIDs_shields.Clear();
            foreach (Transform t in this.shieldContainer) {
                Shield s = t.GetComponent<Shield>();
                this.shields.Add(s);
                this.dict_inventoryItemIDs_shields.Add(s.itemID, s);
            }
            // This second pass over inventoryItemProfileContainer has no activeSelf check, so
            // inactive profiles with a non-Null simpleItemID are registered too. It finishes just
            // before SimpleItemStruct's helper runs, so dict_simpleItemProfiles is current by
            // then.
            this.dict_simpleItemProfiles.Clear();
            foreach (Transform t in this.inventoryItemProfileContainer) {
                InventoryItemProfile iip = t.GetComponent<InventoryItemProfile>();
                if (iip.simpleItemID != InventoryItemID.Null) {
                    this.dict_simpleItemProfiles.Add(iip.simpleItemID, iip);
                }
            }
            SimpleItemStruct.RebuildSimpleItemStructsForDatabase(this);
            Tag.RebuildTagsForDatabase(this);
            // Task profiles are refilled before Task.RebuildTasksForDatabase receives this
            // database.
            this.dict_taskProfiles.Clear();
            foreach (Transform t in this.taskProfileContainer) {
                TaskProfile tp = t.GetComponent<TaskProfile>();
                this.dict_taskProfiles.Add(tp.taskID, tp);
            }
            Task.RebuildTasksForDatabase(this);
            this.temporaryItems.Clear();
            this.dict_temporaryItems.Clear();
            foreach (Transform t in this.temporaryItemContainer) {
                TemporaryItem ti = t.GetComponent<TemporaryItem>();
                this.temporaryItems.Add(ti);
                this.dict_temporaryItems.Add(ti.id, ti);
            }
            this.trapGroups.Clear();
            foreach (Transform t in this.trapGroupContainer) {
                TrapGroup tg = t.GetComponent<TrapGroup>();
                this.trapGroups.Add(tg);
            }
            this.db2.versions.Clear();
            foreach (Transform t in this.db2.versionContainer) {
                Version v = t.GetComponent<Version>();
                this.db2.versions.Add(v);
            }
            this.weapons.Clear();
            this.dict_inventoryItemIDs_weapons.Clear();
            // Only active weapon children are registered, keyed by itemID. GetWeaponPrefab and
            // GetRandomWeaponPrefab therefore never return a weapon that was disabled at rebuild
            // time.
            foreach (Transform t in this.weaponContainer) {
                if (t.gameObject.activeSelf) {
                    Weapon w = t.GetComponent<Weapon>();
                    this.weapons.Add(w);
                    this.dict_inventoryItemIDs_weapons.Add(w.itemID, w);
                }
            }
            // The dev commands taken from the hierarchy come from active children only.
            this.devCommands.Clear();
            foreach (Transform t in this.devCommandContainer) {
                if (t.gameObject.activeSelf) {
                    DevCommand dc = t.GetComponent<DevCommand>();
                    this.devCommands.Add(dc);
                }
            }
            // In Play mode one generated dev command is added per room modifier, per curse in
            // list_curses and per offering profile. Each sits on a new GameObject parented under
            // devCommandContainer and is appended to devCommands. Example: two active hierarchy
            // commands, four room modifiers, three curses and five offerings give fourteen
            // entries. The offering loop follows dictionary enumeration, and it sees only active
            // offering children.
            if (Application.isPlaying) {
                foreach (RoomModifier roomMod in this.roomModifiers) {
                    GameObject rmo = new GameObject();
                    rmo.AddComponent<DevCommand_AddRoomModifier>();
                    DevCommand_AddRoomModifier dcarm = rmo.GetComponent<DevCommand_AddRoomModifier>();
                    dcarm.roomModifierID = roomMod.ID;
                    dcarm.transform.parent = this.devCommandContainer;
                    this.devCommands.Add(dcarm);
                }
                foreach (Curse curse in this.list_curses) {
                    GameObject rmo = new GameObject();
                    rmo.AddComponent<DevCommand_AddCurse>();
                    DevCommand_AddCurse dcacurse = rmo.GetComponent<DevCommand_AddCurse>();
                    dcacurse.curse = curse;
                    dcacurse.transform.parent = this.devCommandContainer;
                    this.devCommands.Add(dcacurse);
                }
                foreach (KeyValuePair<OfferingID, OfferingProfile> kvp in this.dict_offeringProfiles) {
                    OfferingProfile op = kvp.Value;
                    GameObject rmo = new GameObject();
                    rmo.AddComponent<DevCommand_SpawnPedestal>();
                    DevCommand_SpawnPedestal dcSpawnPedestal = rmo.GetComponent<DevCommand_SpawnPedestal>();
                    dcSpawnPedestal.offeringID = op.offeringID;
                    dcSpawnPedestal.transform.parent = this.devCommandContainer;
                    this.devCommands.Add(dcSpawnPedestal);
                }
            }
        }
        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public Blessing GetBlessing(BlessingID id) {
            if (!this.dict_blessings.ContainsKey(id)) return null;
            return this.dict_blessings[id];
        }
        /// <summary>
        /// Indexes dict_bosses directly, so an id with no registered Boss child throws
        /// KeyNotFoundException. The other lookups in this class that use the indexer without a
        /// ContainsKey check behave the same way.
        /// </summary>
        public Boss GetBossByID(BossID id) {
            return this.dict_bosses[id];
        }
        /// <summary>
        /// The two overloads differ by key type. A BuffID reads buffProfiles and a DebuffID reads
        /// debuffProfiles, and both throw on a missing key.
        /// </summary>
        public BuffProfile GetBuffProfile(BuffID buffID) {
            return this.buffProfiles[buffID];
        }
        public BuffProfile GetBuffProfile(DebuffID debuffID) {
            return this.debuffProfiles[debuffID];
        }
        /// <summary>
        /// Returns null for a character class that is not registered.
        /// </summary>
        public CharacterClass GetCharacterClassByID(CharacterClassID id) {
            Dictionary<CharacterClassID, CharacterClass> dCC = this.dict_characterClasses;
            if (!dCC.ContainsKey(id)) return null;
            return dCC[id];
        }
        /// <summary>
        /// Direct lookup by message type, so each ChatPanelMessageType that is requested needs a
        /// profile child.
        /// </summary>
        public ChatPanelMessageProfile GetChatPanelMessageProfile(ChatPanelMessageType type) {
            return this.dict_chatPanelMessageTypes_chatPanelMessageProfiles[type];
        }
        /// <summary>
        /// Unknown ids fall back to the entry stored under CoreAttributeID.Null. The container must
        /// therefore hold a profile with that id; otherwise the fallback throws as well.
        /// </summary>
        public CoreAttributeProfile GetCoreAttributeProfile(CoreAttributeID id) {
            Dictionary<CoreAttributeID, CoreAttributeProfile> dCA = this.dict_coreAttributeProfiles;
            if (!dCA.ContainsKey(id)) return dCA[CoreAttributeID.Null];
            return dCA[id];
        }
        /// <summary>
        /// Returns null for ids that are not registered, including bodies that were inactive or had
        /// a Null id at rebuild time.
        /// </summary>
        public CreatureBody GetCreatureBodyByID(CreatureBodyID id) {
            Dictionary<CreatureBodyID, CreatureBody> dCB = this.dict_creatureBodies;
            if (!dCB.ContainsKey(id)) return null;
            return dCB[id];
        }
        /// <summary>
        /// Draws only from the scramble subset, advancing the caller's SeedFactory. The subset must
        /// be non-empty.
        /// </summary>
        public CreatureBody GetRandomCreatureBodyForEnemyScramble(SeedFactory sf) {
            List<CreatureBody> cbids = this.creatureBodiesForRandomEnemyScramble;
            int random = sf.GetRandomInt(0, cbids.Count);
            return cbids[random];
        }
        public CreaturePrefab GetCreaturePrefabByID(CreaturePrefabID id) {
            return this.dict_creaturePrefabs[id];
        }
        public CreatureState GetCreatureStateByID(CreatureStateID id) {
            return this.dict_creatureStates[id];
        }
        /// <summary>
        /// CurseID.Null always yields null, even if a curse were stored under that id. Unknown ids
        /// also yield null.
        /// </summary>
        public Curse GetCurse(CurseID id) {
            if (id != CurseID.Null && this.dict_curses.ContainsKey(id)) {
                return this.dict_curses[id];
            }
            return null;
        }
        /// <summary>
        /// Returns null when no CustomKeyCode child was registered for that key.
        /// </summary>
        public CustomKeyCode GetCustomKeyCode(KeyCode keyCode) {
            Dictionary<KeyCode, CustomKeyCode> dKC = this.dict_keyCodes_customKeyCodes;
            if (!dKC.ContainsKey(keyCode)) return null;
            return dKC[keyCode];
        }
        public IDamageProfile GetDamageProfile(DamageProfileID profileID) {
            return damageProfiles[profileID];
        }
        /// <summary>
        /// Returns null for a debuff id that the debuffs dictionary lacks.
        /// </summary>
        public Debuff GetDebuffByID(DebuffID debuffID) {
            if (!this.debuffs.ContainsKey(debuffID)) return null;
            return this.debuffs[debuffID];
        }
        public Decal GetDecalPrefabByID(DecalID decalID) {
            return this.dict_decals[decalID];
        }
        public DungeonRoomObject GetDungeonRoomObjectPrefab(DungeonRoomObjectID id) {
            return this.dict_dungeonRoomObjects[id];
        }
        /// <summary>
        /// A Null roomID and an unregistered roomID are both logged as errors and return null, so
        /// callers get no exception either way.
        /// </summary>
        public DungeonRoomProfile GetDungeonRoomProfileByRoomID(DungeonRoomID roomID) {
            if (roomID == DungeonRoomID.Null) {
                Debug.LogError("ERROR: roomID is null!");
                return null;
            }
            Dictionary<DungeonRoomID, DungeonRoomProfile> dRP = this.dict_dungeonRoomIDs_dungeonRoomProfiles;
            if (!dRP.ContainsKey(roomID)) {
                Debug.LogError("ERROR: db.dictionary_dungeonRoomIDs_dungeonRoomProfiles does not contain key for roomID " + roomID);
                return null;
            }
            return dRP[roomID];
        }
        /// <summary>
        /// Picks uniformly by index from dungeonRoomSkins with the caller's SeedFactory. The list
        /// must be non-empty.
        /// </summary>
        public DungeonRoomSkin GetRandomDungeonRoomSkin(SeedFactory seedFactory) {
            int random = seedFactory.GetRandomInt(0, dungeonRoomSkins.Count);
            return dungeonRoomSkins[random];
        }
        /// <summary>
        /// Returns null for an element id that is not registered.
        /// </summary>
        public Element GetElementByID(ElementID elementID) {
            Dictionary<ElementID, Element> elements = this.dict_elements;
            if (!elements.ContainsKey(elementID)) return null;
            return elements[elementID];
        }
        /// <summary>
        /// Each call clones the registered template with Instantiate, so the caller gets a new
        /// object and the template itself is never handed out. An unknown id throws from the
        /// indexer.
        /// </summary>
        public FakeProjectile CreateFakeProjectile(FakeProjectileID id) {
            FakeProjectile fakeProjectile = Instantiate<FakeProjectile>(this.dict_fakeProjectiles[id]);
            return fakeProjectile;
        }
        public GameMode GetGameModeByID(GameModeID id) {
            return dict_gameModes[id];
        }
        /// <summary>
        /// Returns null for an unregistered GibID.
        /// </summary>
        public Gib GetGibPrefabByID(GibID gibID) {
            if (!this.dict_gibs.ContainsKey(gibID)) return null;
            return this.dict_gibs[gibID];
        }
        /// <summary>
        /// Relies on GetGibPrefabByID finding the gib. A missing id gives null, and reading
        /// container from null throws, so pass only registered GibIDs.
        /// </summary>
        public GibContainer GetGibContainer(GibID gibID) {
            Gib gib = GetGibPrefabByID(gibID);
            return gib.container;
        }
        /// <summary>
        /// Indexes dict_itemModifiers directly, so an unknown ItemModifierID throws.
        /// </summary>
        public ItemModifier GetItemModifierByID(ItemModifierID itemModifierID) {
            return dict_itemModifiers[itemModifierID];
        }
        public ItemTier GetItemTierByID(ItemTierID tierID) {
            return this.dict_itemTiers[tierID];
        }
        public KnockbackProfile GetKnockbackProfile(KnockbackProfileID profileID) {
            return this.knockbackProfiles[profileID];
        }
        /// <summary>
        /// Linear search over languages by LanguageID; the first match wins, and null is returned
        /// when none matches.
        /// </summary>
        public Language GetLanguage(LanguageID languageID) {
            foreach (Language l in this.languages) {
                if (l.id == languageID) return l;
            }
            return null;
        }
        /// <summary>
        /// Returns null for an ISO code that no registered language carries.
        /// </summary>
        public Language GetLanguageByIsoCode(string isoCode) {
            Dictionary<string, Language> dISOL = this.dict_isoCodes_languages;
            if (!dISOL.ContainsKey(isoCode)) return null;
            return dISOL[isoCode];
        }
        /// <summary>
        /// Calls NullifyNonEnglishString on every registered LanguageString; what each string keeps
        /// is decided by that method.
        /// </summary>
        public void NullifyNonEnglishStrings() {
           foreach (LanguageString ls in this.languageStrings) {
                ls.NullifyNonEnglishString();
            }
        }
        /// <summary>
        /// Resolves a string for game.CurrentLanguage by delegating to _GetStringForLanguage.
        /// </summary>
        public string _GetString(string stringID) {
            Game game = this.game;
            return this._GetStringForLanguage(stringID, game.CurrentLanguage);
        }
        /// <summary>
        /// Looks up the LanguageString by id and asks it for the text matching language.id, so
        /// language must not be null. An unknown id logs a warning and returns the literal
        /// placeholder "???" instead of throwing.
        /// </summary>
        public string _GetStringForLanguage(string stringID, Language language) {
            Dictionary<string, LanguageString> dLS = this.dict_stringIDs_languageStrings;
            if (dLS.ContainsKey(stringID)) {
                LanguageString ls = dLS[stringID];
                string s = ls.GetStringForLanguage(language.id);
                return s;
            }
            Debug.LogWarning("WARNING: dict_stringIDs_languageStrings does not contain entry for stringID " + stringID);
            return "???";
        }
        /// <summary>
        /// On a miss this logs a warning and returns the shared nullLanguageString, so callers get
        /// an object rather than null.
        /// </summary>
        public LanguageString GetLanguageString(string stringID) {
            Dictionary<string, LanguageString> dLS = this.dict_stringIDs_languageStrings;
            if (dLS.ContainsKey(stringID)) {
                return dLS[stringID];
            }
            Debug.LogWarning("WARNING: dict_stringIDs_languageStrings does not contain key for " + stringID);
            return this.nullLanguageString;
        }
        /// <summary>
        /// Returns null for a locked area id that is not registered.
        /// </summary>
        public LockedAreaProfile GetLockedAreaProfile(LockedAreaID id) {
            Dictionary<LockedAreaID, LockedAreaProfile> dLAP = this.dict_lockedAreaProfiles;
            if (!dLAP.ContainsKey(id)) return null;
            return dLAP[id];
        }
        /// <summary>
        /// Finds the first locked area whose blessingID matches, by linear scan over
        /// lockedAreaProfiles, and returns null when none does.
        /// </summary>
        public LockedAreaProfile GetLockedAreaProfile(BlessingID blessingID) {
            foreach (LockedAreaProfile lap in this.lockedAreaProfiles) {
                if (lap.blessingID == blessingID) return lap;
            }
            return null;
        }
        /// <summary>
        /// Builds a fresh list of locked areas whose blessing is not yet in
        /// gameStruct.spawnedBlessings, then draws one with the caller's SeedFactory. Example: with
        /// three profiles and the blessings of two already spawned, the third is returned whatever
        /// the draw. It returns null without drawing when no candidate remains. The pick is not
        /// added to spawnedBlessings here.
        /// </summary>
        public LockedAreaProfile GetRandomLockedAreaProfile(SeedFactory sf, GameStruct gameStruct) {
            List<LockedAreaProfile> allowedLockedAreaProfiles = new List<LockedAreaProfile>();
            foreach (LockedAreaProfile lap in this.lockedAreaProfiles) {
                bool alreadySpawned = false;
                foreach (BlessingID blessingID in gameStruct.spawnedBlessings) {
                    if (lap.blessingID == blessingID) {
                        alreadySpawned = true;
                        break;
                    }
                }
                if (!alreadySpawned) allowedLockedAreaProfiles.Add(lap);
            }
            int count = allowedLockedAreaProfiles.Count;
            if (count <= 0) return null;
            int random = sf.GetRandomInt(0, count);
            return allowedLockedAreaProfiles[random];
        }
        /// <summary>
        /// Returns null for an offering id that is not registered, including offerings that were
        /// inactive at rebuild time.
        /// </summary>
        public OfferingProfile GetOfferingProfile(OfferingID id) {
            Dictionary<OfferingID, OfferingProfile> dOffP = this.dict_offeringProfiles;
            if (!dOffP.ContainsKey(id)) return null;
            return dOffP[id];
        }
        /// <summary>
        /// Draws a group index with the caller's SeedFactory. Every group is equally weighted no
        /// matter how many profiles it holds, and list_offeringGroups must be non-empty.
        /// </summary>
        public OfferingGroup GetRandomOfferingGroup(SeedFactory sf) {
            int random = sf.GetRandomInt(0, list_offeringGroups.Count);
            return list_offeringGroups[random];
        }
        /// <summary>
        /// Returns null for an OfferingID that has no effect in dict_offeringEffects.
        /// </summary>
        public OfferingEffect GetOfferingEffect(OfferingID id) {
            Dictionary<OfferingID, OfferingEffect> dOE = this.dict_offeringEffects;
            if (!dOE.ContainsKey(id)) return null;
            return dOE[id];
        }
        public Platform GetPlatformByID(PlatformID platformID) {
            return this.dict_platforms[platformID];
        }
        public Projectile GetProjectile(ProjectileID id) {
            return dict_projectiles[id];
        }
        public ProjectileSize GetProjectileSizeByID(ProjectileSizeID sizeID) {
            return dict_projectileSizes[sizeID];
        }
        /// <summary>
        /// Unknown ids fall back to the entry under RacialTraitID.Null, which must therefore be
        /// registered.
        /// </summary>
        public RacialTrait GetRacialTrait(RacialTraitID id) {
            Dictionary<RacialTraitID, RacialTrait> dRT = this.dict_racialTraits;
            if (!dRT.ContainsKey(id)) {
                return dRT[RacialTraitID.Null];
            }
            return dRT[id];
        }
        public Rarity GetRarityByID(RarityID rarityID) {
            return dict_rarities[rarityID];
        }
        /// <summary>
        /// Narrows the int to a byte before converting it to RarityID. In the default unchecked
        /// context, values outside 0 to 255 wrap, so 259 becomes 3. The result is then looked up
        /// with the throwing indexer.
        /// </summary>
        public Rarity GetRarityByID(int rarity_int) {
            RarityID id = (RarityID)(byte)rarity_int;
            return GetRarityByID(id);
        }
        /// <summary>
        /// Picks uniformly by index from rarities. The list must be non-empty.
        /// </summary>
        public Rarity GetRandomRarity(SeedFactory seedFactory) {
            int random = seedFactory.GetRandomInt(0, rarities.Count);
            return rarities[random];
        }
        /// <summary>
        /// Scans every combo, comparing tier and rarity ids, and returns RarityTierComboID.Null
        /// without logging when no combo matches.
        /// </summary>
        public RarityTierComboID GetRarityTierComboID(ItemTier itemTier, Rarity rarity) {
            foreach (KeyValuePair<RarityTierComboID, RarityTierCombo> kvp in rarityTierCombos) {
                RarityTierCombo rtc = kvp.Value;
                if (rtc.tier.id == itemTier.id && rtc.rarity.id == rarity.id) return rtc.comboID;
            }
            return RarityTierComboID.Null;
        }
        /// <summary>
        /// Same scan as GetRarityTierComboID, but it returns the combo itself. On no match it logs
        /// an error and returns the combo under RarityTierComboID.Null, which must exist or the
        /// fallback throws.
        /// </summary>
        public RarityTierCombo GetRarityTierCombo(ItemTier itemTier, Rarity rarity) {
            foreach (KeyValuePair<RarityTierComboID, RarityTierCombo> kvp in rarityTierCombos) {
                RarityTierCombo rtc = kvp.Value;
                if (rtc.tier.id == itemTier.id && rtc.rarity.id == rarity.id) return rtc;
            }
            Debug.LogError("ERROR: Database.GetRarityTierCombo has returned Null for " + itemTier.id + " and " + rarity.id);
            return rarityTierCombos[RarityTierComboID.Null];
        }
        /// <summary>
        /// Exposes the list held by gameState_retrievingRelayServers. Since List is a reference
        /// type, callers see, and can modify, that same list.
        /// </summary>
        public List<RelayServerStruct> KnownRelayServerStructs { get {
            return this.gameState_retrievingRelayServers.relayServerStructs;
        } }
        /// <summary>
        /// Returns null for a room modifier id that is not registered.
        /// </summary>
        public RoomModifier GetRoomModifier(RoomModifierID id) {
            Dictionary<RoomModifierID, RoomModifier> dRM = this.dict_roomModifiers;
            if (!dRM.ContainsKey(id)) return null;
            return dRM[id];
        }
        /// <summary>
        /// Returns null for a scripted sequence id that is not registered.
        /// </summary>
        public ScriptedSequence GetScriptedSequence(ScriptedSequenceID id) {
            if (!this.dict_scriptedSequences.ContainsKey(id)) return null;
            return this.dict_scriptedSequences[id];
        }
        public Shield GetShieldByID(InventoryItemID itemID) {
            return this.dict_inventoryItemIDs_shields[itemID];
        }
        /// <summary>
        /// Indexes dict_skills directly, so an unknown SkillID throws.
        /// </summary>
        public Skill GetSkillByID(SkillID skillID) {
            Dictionary<SkillID, Skill> skills = this.dict_skills;
            return skills[skillID];
        }
        /// <summary>
        /// Returns up to maxAmount distinct skills the caller does not already own. It copies every
        /// skill whose id is absent from existingSkills into allowedSkills, then repeatedly draws
        /// an index and removes that entry, so no skill repeats. Example: five skills, two owned,
        /// and maxAmount 2 give two of the remaining three; maxAmount 4 stops at three. A maxAmount
        /// of zero or less returns an empty list. With a fixed seed, the result also depends on
        /// dict_skills' enumeration order.
        /// </summary>
        public List<Skill> GetRandomSkillPrefabs(int maxAmount, Dictionary<SkillID, Skill> existingSkills, SeedFactory seedFactory) {
            List<Skill> skills = new List<Skill>();
            List<Skill> allowedSkills = new List<Skill>();
            foreach (KeyValuePair<SkillID, Skill> kvp in this.dict_skills) {
                SkillID id = kvp.Key;
                Skill skill = kvp.Value;
                if (existingSkills.ContainsKey(id)) continue;
                allowedSkills.Add(skill);
            }
            while (allowedSkills.Count > 0 && skills.Count < maxAmount) {
                int random = seedFactory.GetRandomInt(0, allowedSkills.Count);
                Skill skill = allowedSkills[random];
                skills.Add(skill);
                allowedSkills.RemoveAt(random);
            }
            return skills;
        }
        public SkillProfile GetSkillProfile(SkillID skillID) {
            return this.dict_skillProfiles[skillID];
        }
        /// <summary>
        /// Logs an error and returns null for an item id that has no simple item struct.
        /// </summary>
        public SimpleItemStruct GetSimpleItemStructPrefabByID(InventoryItemID itemID) {
            Dictionary<InventoryItemID, SimpleItemStruct> dSI = this.dict_inventoryItemIDs_simpleItemStructs;
            if (dSI.ContainsKey(itemID)) {
                return dSI[itemID];
            }
            Debug.LogError("ERROR: db.dictionary_inventoryItemIDs_simpleItemStructs does not contain key for " + itemID);
            return null;
        }
        /// <summary>
        /// Draws an entry from potions and returns that entry's InventoryItemProfile. potions must
        /// be non-empty.
        /// </summary>
        public InventoryItemProfile GetRandomPotionProfile(SeedFactory seedFactory) {
            int random = seedFactory.GetRandomInt(0, potions.Count);
            return potions[random].InventoryItemProfile;
        }
        /// <summary>
        /// Returns null for a TaskID that is not registered.
        /// </summary>
        public Task GetTask(TaskID taskID) {
            if (!this.dict_tasks.ContainsKey(taskID)) return null;
            return this.dict_tasks[taskID];
        }
        public TemporaryItem GetTemporaryItem(TemporaryItemID tempItemID) {
            return this.dict_temporaryItems[tempItemID];
        }
        /// <summary>
        /// Picks uniformly by index from trapGroups. The list must be non-empty.
        /// </summary>
        public TrapGroup GetRandomTrapGroup(SeedFactory sf) {
            int random = sf.GetRandomInt(0, this.trapGroups.Count);
            return this.trapGroups[random];
        }
        /// <summary>
        /// Makes two draws from the same SeedFactory: first a group, then a trap within it. If each
        /// index is equally likely, a trap's chance depends on its group's size. Example: with
        /// groups of one and four traps, the lone trap comes up half the time and each of the four
        /// an eighth. Every group's trapPrefabs must be non-empty.
        /// </summary>
        public Trap GetRandomTrapPrefab(SeedFactory sf) {
            int random = sf.GetRandomInt(0, this.trapGroups.Count);
            TrapGroup tg = this.trapGroups[random];
            random = sf.GetRandomInt(0, tg.trapPrefabs.Count);
            return tg.trapPrefabs[random];
        }
        /// <summary>
        /// Logs an error and returns null for an unregistered id, which includes weapons that were
        /// inactive at rebuild time.
        /// </summary>
        public Weapon GetWeaponPrefab(InventoryItemID itemID) {
            if (dict_inventoryItemIDs_weapons.ContainsKey(itemID)) {
                return dict_inventoryItemIDs_weapons[itemID];
            }
            Debug.LogError("ERROR: db.GetWeaponPrefabByID - itemID " + itemID + " is not in the dictionary.");
            return null;
        }
        /// <summary>
        /// Picks uniformly by index from the active weapons registered at the last rebuild. The
        /// list must be non-empty.
        /// </summary>
        public Weapon GetRandomWeaponPrefab(SeedFactory sf) {
            int random = sf.GetRandomInt(0, this.weapons.Count);
            return this.weapons[random];
        }
    }

}
