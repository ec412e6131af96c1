using System.Collections.Generic;
using System.Text;
using LiteNetLib.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;

namespace Tallowmere2
{
    /// <summary>
    /// The scene's central behaviour: it holds the game's canvases, categories, options, players,
    /// pools and effects, runs the game-state stack, and loads saved games. Startup wakes it last.
    /// The room-geometry queries and world effects live in Game_World.cs.
    /// </summary>
    public partial class Game : TallowBehaviour
    {
        public static Game Global = null;

        [Header("Account")]
        public Account account;
        [Header("Alerts, Menus & Prompts")]
        public AlertBox _alertBox;
        public CanvasMenu _canvasMenu;
        public CanvasMenuItemPanel contextMenu;
        public InputPrompt inputPrompt;
        public InputPreventer inputPreventer;
        public MiniPauseMenu miniPauseMenu;
        public QuasiModalCanvas quasiModalCanvas;
        public FeedbackWindow feedbackWindow;
        public ControlsPanel controlsPanel;
        public OfferingPopup offeringPopup;
        [Header("Cameras")]
        public GameCamera gameCamera;
        public Camera hudCamera;
        public Camera titleScreenUiCamera;
        public CouchCoopCameraTarget couchCoopCameraTarget;
        public Transform dummyGameCameraTarget;
        public PostProcessVolume postProcessVolume;
        [Header("Canvases")]
        public CanvasScaler[] canvasScalers;
        public TitleScreen titleScreen;
        public HudCanvas hudCanvas;
        public AchievementBannerCanvas achievementBannerCanvas;
        public BigRoomName bigRoomName;
        public Canvas_MiniWarnings canvas_miniWarnings;
        public Canvas_ScreenBounds canvas_screenBounds;
        public ChatPanel chatPanel;
        public CheatLinesCanvas cheatLinesCanvas;
        public CornerUIToggler cornerUIToggler;
        public CreatureNameCanvas creatureNameCanvas;
        public CriticalErrorCanvas criticalErrorCanvas;
        public Cutscene cutscene;
        public GameSetupCanvas gameSetupCanvas;
        public HighScoreCanvas highScoreCanvas;
        public LevelUpCanvas levelUpCanvas;
        public NewsContainer newsContainer;
        public NotificationSystem notificationSystem;
        public OffscreenIndicatorCanvas offscreenIndicatorCanvas;
        public OnlineHudCanvas onlineHudCanvas;
        public RoomInfoPanel roomInfoPanel;
        public ScreenHitFlasher screenHitFlasher;
        public SpeechBubbleCanvas speechBubbleCanvas;
        public SystemInfoPanel systemInfoPanel;
        public VersionInfoOverlay versionInfoOverlay;
        public WhiteCanvasOverlay whiteCanvasOverlay;
        public GameOverScreen youHaveDied;
        public YourHealthIsLow yourHealthIsLow;
        public GameObject curseDialogueRenderTextureContainer;
        [Header("Categories")]
        public Transform categoryContainer;
        public Transform categoryItemPoolContainer;
        public List<CategoryItem> availableCategoryItems = new List<CategoryItem>();
        public Dictionary<CategoryID, Category> dict_categories = new Dictionary<CategoryID, Category>();
        public Category_Blacksmith category_blacksmith;
        public Category_ContextMenuForFilterGroup category_contextMenuForFilterGroup;
        public Category_Input category_input;
        public Category_InputForSpecificPlayer category_inputForSpecificPlayer;
        public Category_InternetGames category_internetGames;
        public Category_Inventory_Weapons category_inventoryWeapons;
        public Category_Inventory_CoreAttributes category_inventory_coreAttributes;
        public Category_Inventory_Journal category_inventory_journal;
        public Category_Inventory_OtherItems category_inventory_otherItems;
        public Category_Inventory_Potions category_inventory_potions;
        public Category_Inventory_Runes category_inventory_runes;
        public Category_Inventory_Shields category_inventory_shields;
        public Category_Inventory_Skills category_inventory_skills;
        public Category_Leaderboards category_leaderboards;
        public Category_Merchant category_merchant;
        public Category_Merchant_BuyFromMerchant category_merchant_buyFromMerchant;
        public Category_Merchant_BuybackFromMerchant category_merchant_buybackFromMerchant;
        public Category_Merchant_SellToMerchant category_merchant_sellToMerchant;
        public Category_NetworkHostSetup category_networkHostSetup;
        public Category_Play_Load category_play_load;
        [Header("Categories - Assigned @ Runtime")]
        public Category lastNotesCategoryOpened;
        public Category lastOptionCategoryOpened;
        public Category lastPlayCategoryOpened;
        public Category lastProgressCategoryOpened;
        [Header("Cheats")]
        public Cheat_EnemiesStandStill cheat_enemiesStandStill = new Cheat_EnemiesStandStill();
        public Cheat_ForceBonusReward cheat_forceBonusReward = new Cheat_ForceBonusReward();
        public Cheat_ForceElites cheat_forceElites = new Cheat_ForceElites();
        public Cheat_ForceEnemy cheat_forceEnemy = new Cheat_ForceEnemy();
        public Cheat_ForceItemRarity cheat_forceItemRarity = new Cheat_ForceItemRarity();
        public Cheat_ForceKittenStyle cheat_forceKittenStyle = new Cheat_ForceKittenStyle();
        public Cheat_ForceLockedArea cheat_forceLockedArea = new Cheat_ForceLockedArea();
        public Cheat_ForceMerchantsToStockEverything cheat_forceMerchantsToStockEverything = new Cheat_ForceMerchantsToStockEverything();
        public Cheat_ForceMysteryReward cheat_forceMysteryReward = new Cheat_ForceMysteryReward();
        public Cheat_ForcePlayerReservation cheat_forcePlayerReservation = new Cheat_ForcePlayerReservation();
        public Cheat_ForceRoomModifiers cheat_forceRoomModifiers = new Cheat_ForceRoomModifiers();
        public Cheat_ForceRoomNumber cheat_forceRoomNumber = new Cheat_ForceRoomNumber();
        public Cheat_ForceRoomSequence cheat_forceRoomSequence = new Cheat_ForceRoomSequence();
        public Cheat_ForceRoomSkin cheat_forceRoomSkin = new Cheat_ForceRoomSkin();
        public Cheat_ForceTouchscreenGlyphs cheat_forceTouchscreenGlyphs = new Cheat_ForceTouchscreenGlyphs();
        public Cheat_ForceTrapGroup cheat_forceTrapGroup = new Cheat_ForceTrapGroup();
        public Cheat_MonsterDensity cheat_monsterDensity = new Cheat_MonsterDensity();
        public Cheat_NullifyAllDamage cheat_nullifyAllDamage = new Cheat_NullifyAllDamage();
        [Header("Creatures")]
        public Creature creaturePrefab;
        public CreatureTouchAreas creatureTouchAreas;
        public CreatureTracker creatureTracker;
        public QueuedCreatureSlayer queuedCreatureSlayer;
        public ImportantGibPoller importantGibPoller;
        public Transform hunterMarkContainer;
        public Transform soulGroupContainer;
        [Header("Dev")]
        public DevBar devBar;
        public DevConsole devConsole;
        public DevCreatureInfoCanvas devCreatureInfoCanvas;
        public DebugPanel debugPanel;
        public ControllerDebugger controllerDebugger;
        [Header("Dungeon")]
        public DungeonRoom dungeonRoom;
        public DungeonRoomTransitioner dungeonRoomTransitioner;
        public DungeonRoomEditor _dungeonRoomEditor;
        public GameObject dungeonBlockFadePrefab;
        public GameObject dungeonBlockFadeCornerPrefab;
        public GameObject outerBlockFadePrefab;
        public GameObject outerBlockFadeCornerPrefab;
        public LootFactory lootFactory;
        public FloatingTextFactory floatingTextFactory;
        public DebrisFader debrisFader;
        public DecalFader decalFader;
        [Header("Game Setup")]
        public GameSetup gameSetup;
        public NetworkGameInfo createGameOnGameServerInfo;
        public CustomString customString_couchCoopPlayerName;
        [Header("HUDs")]
        public HUD_Singleplayer hud_singleplayer;
        public Transform couchCoopHudContainer;
        public RenderTexture[] healthbarRenderTextures;
        public HealthbarRenderTextureContainer healthbarRenderTextureContainerPrefab;
        public UIObstructorTracker uiObstructorTracker;
        public RectTransform defaultButtonGlyphRectTransform;
        public Overlay_LevelUp overlay_levelUp;
        public Overlay overlay_poisoned;
        public Overlay overlay_stunned;
        [Header("Input")]
        public InControl.InControlManager inControlManager;
        public InputDeviceAssigner inputDeviceAssigner;
        public TouchscreenConfigurator touchscreenConfigurator;
        public Transform inputDeviceContainer;
        public Transform controllerProfileContainer;
        [Header("Input - Assigned @ Runtime")]
        public InputDevice inputDevice_keyboard;
        public List<InputDevice> inputDevices = new List<InputDevice>();
        public List<ControllerProfile> controllerProfiles = new List<ControllerProfile>();
        public Dictionary<ControllerProfileID, ControllerProfile> dictionary_controllerProfileIDs_controllerProfiles = new Dictionary<ControllerProfileID, ControllerProfile>();
        public List<KeyboardProfile> keyboardProfiles = new List<KeyboardProfile>();
        public KeyboardProfile keyboardProfile_regularPlayer;
        public KeyCodeCombo emptyKeyCodeCombo = new KeyCodeCombo();
        [Header("Music & Sound")]
        public MusicPlayer musicPlayer;
        public MusicPlayer musicPlayer_ambience;
        public SoundEffectPlayer soundEffectPlayer;
        public SpeechPlayer speechPlayer;
        [Header("Non-Alloc Buffers")]
        public Collider2D[] nonAllocColliders = new Collider2D[256];
        public ContactPoint2D[] nonAllocContactPoints = new ContactPoint2D[16];
        public RaycastHit2D[] nonAllocRaycastHits = new RaycastHit2D[64];
        public RaycastHit2D[] nonAllocRaycastHits_single = new RaycastHit2D[1];
        public Creature[] nonAllocCreatures = new Creature[64];
        public List<CreaturePrefab> nonAllocCreaturePrefabs = new List<CreaturePrefab>();
        public List<DungeonRoomSequence> nonAllocPossibleSequences = new List<DungeonRoomSequence>();
        public List<RoomModifier> nonAllocRoomModifiers = new List<RoomModifier>();
        public List<RoomModifier> roomModifiersToRemove = new List<RoomModifier>();
        [Header("Options")]
        public Transform optionContainer;
        public Dictionary<OptionID, Option> dict_options = new Dictionary<OptionID, Option>();
        public Option_AmbienceVolume option_ambienceVolume;
        public Option_AutoSave option_autoSave;
        public Option_Blood option_blood;
        public Option_ControllerInputModule option_controllerInputModule;
        public Option_DebrisLimit option_debrisLimit;
        public Option_DecalLimit option_decalLimit;
        public Option_HideMouseCursor option_hideMouseCursor;
        public Option_Keyboard_NumbersNavigateTabs option_keyboard_numbersNavigateTabs;
        public Option_Keyboard_NumbersNavigateWeapons option_keyboard_numbersNavigateWeapons;
        public Option_Mouse_LockCursor option_mouse_lockCursor;
        public Option_MusicVolume option_musicVolume;
        public Option_ParticleDensity option_particleDensity;
        public Option_QuickHeal_ShowButton_HealthPercentageThreshold option_quickHeal_showButton_healthPercentageThreshold;
        public Option_ScreenBounds_Horizontal option_screenBounds_horizontal;
        public Option_ScreenBounds_Vertical option_screenBounds_vertical;
        public Option_ShakeCameraOnHit option_shakeCameraOnHit;
        public Option_ShakeUIOnHit option_shakeUIOnHit;
        public Option_ShareAnonymousStatsWithDev option_shareAnonymousStatsWithDev;
        public Option_ShareErrorsWithDev option_shareErrorsWithDev;
        public Option_ShowBattery option_showBattery;
        public Option_ShowFPS option_showFPS;
        public Option_ShowFloatingText option_showFloatingText;
        public Option_ShowPingBar option_showPingBar;
        public Option_ShowSootParticles option_showSootParticles;
        public Option_UIScale option_uiScale;
        public Option_UseRichPresence option_useRichPresence_discord;
        public Option_UseRichPresence option_useRichPresence_steam;
        [Header("Particle Systems")]
        public ParticleSystem boomerangReceiveParticlesBlue;
        public ParticleSystem boomerangReceiveParticlesGreen;
        public ParticleSystem creatureIsStunnedParticles;
        public ParticleSystem creatureIsStunnedParticles_green;
        public ParticleSystem creatureIsStunnedParticles_purpleNew;
        public ParticleSystem creatureRespawnParticles;
        public ParticleSystem dustClouds;
        public ParticleSystem electricSmokeParticlesBehind;
        public ParticleSystem familyFriendlyDeathStars;
        public ParticleSystem fireballCircleHitParticles;
        public ParticleSystem fireballContactGradient;
        public ParticleSystem flashOfLightParticles;
        public ParticleSystem grenadeExplosionParticles;
        public ParticleSystem grenadeSparkParticles;
        public ParticleSystem healthRegenParticles;
        public ParticleSystem heartHealParticles;
        public ParticleSystem jumpSparks;
        public ParticleSystem keyDoorUnlockParticles;
        public ParticleSystem keyDoorUnlockParticles_white;
        public ParticleSystem lightningElectrocuteParticles;
        public ParticleSystem lightningElectrocuteShowerParticles;
        public ParticleSystem lightningElectrocuteShowerParticles_large;
        public ParticleSystem lightningGlowParticleSystem;
        public ParticleSystem meleeWeaponHitBlockParticles;
        public ParticleSystem offeringCurseDeathStars;
        public ParticleSystem offeringParticles_blueStretchedOnReceived;
        public ParticleSystem offeringParticles_coffeeStains01;
        public ParticleSystem offeringParticles_whiteAndBlue_forBursting;
        public ParticleSystem offeringParticles_whiteAndBlue_stretched;
        public ParticleSystem poisonGlowParticleSystem;
        public ParticleSystem poisonParticlesWorldExplosion;
        public ParticleSystem poisonParticlesWorldExplosionShiny;
        public ParticleSystem shieldHitGlow;
        public ParticleSystem shieldSparkParticles;
        public ParticleSystem soulParticles_sparkles_singleplayer;
        public ParticleSystem soulParticles_sparkles_couchCoop_player0;
        public ParticleSystem soulParticles_sparkles_couchCoop_player1;
        public ParticleSystem soulParticles_sparkles_couchCoop_player2;
        public ParticleSystem soulParticles_sparkles_couchCoop_player3;
        public ParticleSystem speechBubbleParticlesPrefab;
        public ParticleSystem waypointBlackSmokeParticles;
        public ParticleSystem waypointSwirls_blue;
        public ParticleSystem waypointSwirls_white;
        public ParticleSystem wispOnHealParticles;
        public ParticleSystem yellowHitSparks;
        [Header("Players")]
        public Player systemPlayer;
        public List<Player> _humanPlayers_internal = new List<Player>();
        public List<Player> activeHumanPlayers = new List<Player>();
        [Header("Pools")]
        public Dictionary<InventoryItemID, List<Weapon>> weaponPool = new Dictionary<InventoryItemID, List<Weapon>>();
        public Transform weaponPoolContainer;
        public Dictionary<InventoryItemID, List<Shield>> shieldPool = new Dictionary<InventoryItemID, List<Shield>>();
        public Transform shieldPoolContainer;
        [Header("Scripted Sequences")]
        public Transform scriptedSequenceContainer;
        public List<ScriptedSequence> currentScriptedSequences = new List<ScriptedSequence>();
        public Dictionary<ScriptedSequenceID, List<ScriptedSequence>> dictionary_scriptedSequenceIDs_scriptedSequenceLists = new Dictionary<ScriptedSequenceID, List<ScriptedSequence>>();

        [Header("Assigned @ Runtime")]
        public GameStruct currentGameStruct;
        public File lastSavedGameFileLoaded;
        public LoadingSpeed loadingSpeed;
        public SeedFactory seedFactory_generic = new SeedFactory();
        public bool gameHasBeenSavedThisSession;
        public bool playerHasChosenToStartGame;
        public bool playerHasSeenTitleScreenThisSession;
        [SerializeField] private List<GameState> gameStateStack = new List<GameState>();
        private GameState currentGameState; // The state last told it became current.
        private Language currentLanguage;
        private int gibOrderNumber;
        private readonly List<HUD_Singleplayer> couchCoopHuds = new List<HUD_Singleplayer>();
        private readonly List<HealthbarRenderTextureContainer> healthbarRenderTextureContainers = new List<HealthbarRenderTextureContainer>();
        private static readonly Vector3[] worldCorners = new Vector3[4];

        /// <summary>
        /// Gap between couch co-op HUD panels, as in HUD_Singleplayer.RepositionForCouchCoop.
        /// </summary>
        private const float CouchCoopHudGap = 26f;

        #region Awake

        /// <summary>
        /// Like Database.GetDatabase: falls back to a tag search before OnAwake has set Global.
        /// </summary>
        public static Game GetGame()
        {
            Game game = Global;
            if (!game) return GameObject.FindWithTag("Game").GetComponent<Game>();
            return game;
        }

        /// <summary>
        /// Startup calls this after the app, device, database and network are awake. Options get
        /// their defaults before Global is set, so Option.OnChanged neither applies nor saves them;
        /// the ini and options file then set the values the player chose.
        /// </summary>
        public void OnAwake()
        {
            if (Global && Global != this)
            {
                Destroy(gameObject);
                return;
            }

            RebuildOptions();
            Global = this;
            seedFactory_generic.Init();
            RebuildCategoryDictionary();

            // Input action dictionaries aren't serialised, so every player rebuilds its own.
            systemPlayer.RebuildInputActionListAndDictionary();
            foreach (Player player in _humanPlayers_internal)
            {
                player.RebuildInputActionListAndDictionary();
            }

            // Player 1's controller profile also serves the system player, who stands in for
            // player 1 while no human player is active (see ControllerProfile.Player).
            for (int i = 0; i < _humanPlayers_internal.Count; i++)
            {
                var profileID = (ControllerProfileID)((byte)ControllerProfileID.Player1 + i);
                _humanPlayers_internal[i].controllerProfile = ControllerProfile.CreateNewControllerProfile(profileID, true);
            }
            systemPlayer.controllerProfile = GetControllerProfile(ControllerProfileID.Player1);

            // One keyboard profile per ID, so any profile in the options file has one to load into.
            foreach (KeyboardProfileID profileID in System.Enum.GetValues(typeof(KeyboardProfileID)))
            {
                if (profileID == KeyboardProfileID.Null) continue;
                KeyboardProfile keyboardProfile = KeyboardProfile.CreateNewKeyboardProfile(profileID, true);
                if (profileID == KeyboardProfileID.RegularPlayer) keyboardProfile_regularPlayer = keyboardProfile;
            }
            systemPlayer.keyboardProfile = GetKeyboardProfile(KeyboardProfileID.SystemPlayer);
            foreach (Player player in _humanPlayers_internal)
            {
                player.keyboardProfile = keyboardProfile_regularPlayer;
            }

            inputDevice_keyboard = platform.defaultInputDevicePrefab_keyboard.InstantiateCopy();

            titleScreen.SetOrigValues();
            titleScreen.OnAppAwake();
            _canvasMenu.OnAppAwake();
            contextMenu.InitAsContextMenu();
            achievementBannerCanvas.OnAppAwake();
            controlsPanel.OnAppAwake();
            controllerDebugger.OnAppAwake();
            roomInfoPanel.OnAppAwake();
            offscreenIndicatorCanvas.OnAppAwake();
            creatureTouchAreas.OnAppAwake();
            touchscreenConfigurator.OnAppAwake();
            // The weapon rack's choices come from the database's character classes, rebuilt before this.
            quasiModalCanvas.PopulateStartingWeaponActions();

            hud_singleplayer.OnGameAwake();
            highScoreCanvas.OnGameAwake();
            newsContainer.OnGameAwake();
            canvas_screenBounds.OnGameAwake();
            chatPanel.OnAppStarted();
        }

        /// <summary>
        /// Every child of optionContainer carries an Option; those with a Null id are skipped, as
        /// LocalSettings does.
        /// </summary>
        private void RebuildOptions()
        {
            dict_options.Clear();
            foreach (Transform child in optionContainer)
            {
                Option option = child.GetComponent<Option>();
                if (option.id == OptionID.Null) continue;

                dict_options.Add(option.id, option);
                option.ResetToDefault(false);
            }
        }

        /// <summary>
        /// Categories may sit anywhere under the container; each is keyed by its overridden ID, and
        /// a base category without one (ID Null) is left out.
        /// </summary>
        private void RebuildCategoryDictionary()
        {
            dict_categories.Clear();
            foreach (Category category in categoryContainer.GetComponentsInChildren<Category>(true))
            {
                CategoryID id = category.ID;
                // Add throws if two categories share an ID, as the database tables do.
                if (id != CategoryID.Null) dict_categories.Add(id, category);
            }
        }

        /// <summary>
        /// Runs once the account and options are imported, since categories build their items from
        /// them. All are registered before any wakes, because a category's OnAwake can look up
        /// another.
        /// </summary>
        public void AwakenCategories()
        {
            foreach (Category category in dict_categories.Values)
            {
                category.OnAwake();
            }
        }

        #endregion
        #region Game State Stack

        /// <summary>
        /// The current state is the top of the stack.
        /// </summary>
        public GameState GameState => gameStateStack.Count > 0 ? gameStateStack[gameStateStack.Count - 1] : null;

        public bool GameStateStackContainsGameState(GameState gameState) => gameStateStack.Contains(gameState);

        /// <summary>
        /// A state goes on top, or at the bottom when it BelongsOnBottomOfStack. Adding a state
        /// that is already on the stack changes nothing: rooms add the romping state each time one
        /// is ready.
        /// </summary>
        public void AddGameStateToStack(GameState gameState)
        {
            if (!gameState)
            {
                Debug.LogError("ERROR: Game.AddGameStateToStack: gameState is null");
                return;
            }
            if (gameStateStack.Contains(gameState)) return;

            if (gameState.BelongsOnBottomOfStack) gameStateStack.Insert(0, gameState);
            else gameStateStack.Add(gameState);

            gameState.OnAddedToStack();
            OnGameStateStackChanged();
        }

        /// <summary>
        /// Removing a state that isn't on the stack does nothing. A current state hears that it
        /// stopped being current before it hears it was removed.
        /// </summary>
        public void RemoveGameStateFromStack(GameState gameState)
        {
            if (!gameState || !gameStateStack.Remove(gameState)) return;

            if (gameState == currentGameState)
            {
                currentGameState = null;
                gameState.OnStoppedBeingCurrentState();
            }
            gameState.OnRemovedFromStack();
            OnGameStateStackChanged();
        }

        /// <summary>
        /// Moves the state to the top of the stack, adding it if needed. Cheap when it is already
        /// current, since the alert box calls this every frame it fades in.
        /// </summary>
        public void ForceGameStateAsCurrentGameState(GameState gameState)
        {
            if (!gameState || GameState == gameState) return;

            if (!gameStateStack.Remove(gameState))
            {
                AddGameStateToStack(gameState);
                return;
            }
            gameStateStack.Add(gameState);
            OnGameStateStackChanged();
        }

        /// <summary>
        /// Tells the previous current state it stopped and the new top state it became current.
        /// currentGameState is set first, so a hook that changes the stack again is handled by the
        /// nested call.
        /// </summary>
        private void OnGameStateStackChanged()
        {
            GameState top = GameState;
            if (top == currentGameState) return;

            GameState previous = currentGameState;
            currentGameState = top;
            if (previous) previous.OnStoppedBeingCurrentState();
            if (top) top.OnBecameCurrentState();
        }

        /// <summary>
        /// The current state's flag decides, and only while offline.
        /// </summary>
        public bool ShouldBePaused
        {
            get
            {
                GameState gameState = GameState;
                return gameState && device.IsOffline && gameState.PauseGameIfPlayingOffline;
            }
        }

        public bool PlayerIsRompingThroughDungeon => db.gameState_rompingThroughDungeon.IsOnStack;

        public bool PlayerIsInvulnerable
        {
            get
            {
                GameState gameState = GameState;
                return gameState && gameState.playerIsInvulnerable;
            }
        }

        public bool IsQuickLoading => db.gameState_quickLoading.IsOnStack;

        #endregion
        #region Players & Input

        public int TotalHumanPlayers => activeHumanPlayers.Count;

        /// <summary>
        /// A living player creature's body comes first, else any player creature's body.
        /// </summary>
        public CreatureBody GetFirstAvailablePlayerCreatureBody()
        {
            CreatureBody fallback = null;
            foreach (Player player in activeHumanPlayers)
            {
                Creature creature = player.creature;
                if (!creature || !creature.body) continue;
                if (creature.IsAlive) return creature.body;
                if (!fallback) fallback = creature.body;
            }
            return fallback;
        }

        public byte TotalControllersConnected => platform.TotalControllersConnected;

        /// <summary>
        /// Counts per active human player, so two players sharing the keyboard count twice.
        /// </summary>
        public void GetHumanPlayerInputDeviceCount(out int total_Controllers, out int total_Keyboards)
        {
            total_Controllers = 0;
            total_Keyboards = 0;
            foreach (Player player in activeHumanPlayers)
            {
                InputDevice inputDevice = player.InputDevice;
                if (!inputDevice) continue;
                if (inputDevice.IsKeyboard) total_Keyboards++;
                else if (inputDevice.IsController) total_Controllers++;
            }
        }

        /// <summary>
        /// The input category lists the connected controllers, so it is rebuilt.
        /// </summary>
        public void OnControllerCountChanged()
        {
            category_input.isDirty = true;

            CanvasMenu menu = _canvasMenu;
            if (!menu.IsActive) return;

            if (menu.CurrentCategory == category_input) menu.SetCategoryAndUpdateAppearance(category_input, true);
            else menu.UpdateRightPanelAndButtons();
        }

        /// <summary>
        /// Button glyphs follow the device: the alert box shows the system player's, the menu its
        /// current player's.
        /// </summary>
        public void OnInputDeviceChangedForPlayer(Player player)
        {
            if (player == systemPlayer) _alertBox.OnInputDeviceChanged(player.InputDevice);

            CanvasMenu menu = _canvasMenu;
            if (menu.IsActive && menu.CurrentPlayer == player)
            {
                menu.UpdateTabNavigationGlyphs();
                menu.UpdateRightPanelAndButtons();
            }
        }

        public ControllerProfile GetControllerProfile(ControllerProfileID id)
        {
            if (dictionary_controllerProfileIDs_controllerProfiles.TryGetValue(id, out ControllerProfile controllerProfile)) return controllerProfile;

            Debug.LogError("ERROR: Game.GetControllerProfile: no controller profile for " + id);
            return null;
        }

        public KeyboardProfile GetKeyboardProfile(KeyboardProfileID id)
        {
            foreach (KeyboardProfile keyboardProfile in keyboardProfiles)
            {
                if (keyboardProfile.id == id) return keyboardProfile;
            }

            Debug.LogError("ERROR: Game.GetKeyboardProfile: no keyboard profile for " + id);
            return null;
        }

        public byte TotalKeyboardProfilesThatShouldBeSavedToDisk
        {
            get
            {
                byte total = 0;
                foreach (KeyboardProfile keyboardProfile in keyboardProfiles)
                {
                    if (keyboardProfile.ShouldBeSavedToDisk) total++;
                }
                return total;
            }
        }

        public byte TotalControllerProfilesThatShouldBeSavedToDisk
        {
            get
            {
                byte total = 0;
                foreach (ControllerProfile controllerProfile in controllerProfiles)
                {
                    if (controllerProfile.ShouldBeSavedToDisk) total++;
                }
                return total;
            }
        }

        /// <summary>
        /// Screen-space test against the rect's corners as the HUD camera sees them; false while
        /// the cursor is hidden.
        /// </summary>
        public static bool MouseIsOverRectTransform(RectTransform rectTransform)
        {
            rectTransform.GetWorldCorners(worldCorners);
            Camera camera = Global.hudCamera;
            Vector2 bottomLeft = camera.WorldToScreenPoint(worldCorners[0]);
            Vector2 topRight = camera.WorldToScreenPoint(worldCorners[2]);
            return Device.Global.mouse.IsVisibleAndInsideVectors(bottomLeft, topRight);
        }

        #endregion
        #region Categories & Options

        public Category GetCategory(CategoryID id)
        {
            if (dict_categories.TryGetValue(id, out Category category)) return category;

            Debug.LogError("ERROR: Game.GetCategory: no category for CategoryID " + id);
            return null;
        }

        public Category_Achievements AchievementCategory => (Category_Achievements)GetCategory(CategoryID.Achievements);

        public Option GetOption(OptionID id)
        {
            if (dict_options.TryGetValue(id, out Option option)) return option;

            Debug.LogError("ERROR: Game.GetOption: no option for OptionID " + id);
            return null;
        }

        /// <summary>
        /// A merchant's stock or the player's items changed, so every merchant list rebuilds when
        /// next shown.
        /// </summary>
        public void DirtyMerchantCategories()
        {
            category_merchant.isDirty = true;
            category_merchant_buyFromMerchant.isDirty = true;
            category_merchant_sellToMerchant.isDirty = true;
            category_merchant_buybackFromMerchant.isDirty = true;
        }

        /// <summary>
        /// The ini can switch the dev bar on; in a demo it never is (LocalSettings.devBar_enable).
        /// </summary>
        public void OnLocalSettingsFinishedImportingFromIni()
        {
            systemPlayer.toggleDevBar.enabled = app.localSettings.devBar_enable;
        }

        public bool ForceLocalhost => app.localSettings.forceLocalhost;

        #endregion
        #region Language

        /// <summary>
        /// Until a language is set at startup, the database's default language is used.
        /// </summary>
        public Language CurrentLanguage => currentLanguage ? currentLanguage : db.defaultLanguage;

        /// <summary>
        /// Remembers the choice in local settings (written to disk only if asked), loads the
        /// language's strings and refreshes the text that was built in the old language.
        /// </summary>
        public void SetLanguage(Language language, bool saveToDisk)
        {
            if (!language)
            {
                Debug.LogError("ERROR: Game.SetLanguage: language is null");
                return;
            }

            currentLanguage = language;
            LocalSettings localSettings = app.localSettings;
            localSettings.languageKey = language.localSettingsKey;
            if (saveToDisk) localSettings.WriteIniFileToDisk();

            // English is each string's own text. Another language's strings come from the sheet
            // downloaded this session when it is that language, else from the language's ini.
            if (language.id != LanguageID.English)
            {
                GameState_DownloadingLanguage downloadingLanguage = db.gameState_downloadingLanguage;
                if (downloadingLanguage.HasDownloadedALanguageThisSession && language == localSettings.LanguageToDownload)
                    LanguageImporter.ImportNonEnglishStringsFromDictionary(downloadingLanguage.dict_stringIDs_nonEnglishStrings, LanguageImportMode.SettingNonEnglishStrings);
                else
                    LanguageImporter.ImportNonEnglishStringsFromIniUri(language.IniUri, LanguageImportMode.SettingNonEnglishStrings);
            }

            titleScreen.OnLanguageChanged();
            titleScreen.UpdateStrings();
            _canvasMenu.OnLanguageChanged();
            _alertBox.OnLanguageChanged();
            offeringPopup.OnLanguageChanged();
            feedbackWindow.OnLanguageChanged();
            var category_about = GetCategory(CategoryID.About) as Category_About;
            if (category_about) category_about.OnLanguageChanged();
            platform.OnLanguageChanged();
        }

        public Sprite GetBestTitleLogoSprite() => CurrentLanguage.TitleLogoSprite;

        public Sprite GetBestAboutLogoSprite() => CurrentLanguage.AboutLogoSprite;

        public static string GreyNoneString => CanvasMenu.WrapStringAsGrey(New.StringBuilder("<").Add(Database.Global._GetString("COMMON_None")).Add(">").ToString());

        /// <summary>
        /// Same bands as the ping bar (SystemInfoPanel.UpdatePingColor): negative grey, up to 100
        /// green, up to 200 yellow, above that red.
        /// </summary>
        public static string WrapStringWithPingColor(string text, int ping)
        {
            if (ping < 0) return CanvasMenu.WrapStringAsGrey(text);
            if (ping <= 100) return CanvasMenu.WrapStringAsGreen(text);
            if (ping <= 200) return CanvasMenu.WrapStringAsYellow(text);
            return CanvasMenu.WrapStringAsRed(text);
        }

        #endregion
        #region Account & Saved Games

        /// <summary>
        /// A new account is made when the file system holds none.
        /// </summary>
        public void ImportAccountFromFileSystem()
        {
            File file = app.fileSystem.AccountFile;
            if (file != null)
            {
                account = new Account(new NetDataReader(file.bytes));
                Debug.Log("Game: Imported account from " + file.NameWithExtension);
                platform.OnGameImportedAccountFile();
            }
            else
            {
                account = Account.NewAccount();
                Debug.Log("Game: No account file found, created a new account.");
            }
        }

        /// <summary>
        /// The title screen is left by the romping state; here the menu the save was chosen from
        /// slides away.
        /// </summary>
        public void OnPlayerHasChosenToStartGame(bool playSoundEffect)
        {
            playerHasChosenToStartGame = true;
            _canvasMenu.SlideDown(playSoundEffect);
        }

        public void LoadSavedGameFromFile(File savedGameFile, LoadingSpeed newLoadingSpeed)
        {
            GameStruct gameStruct = GameStruct.NewFromUncompressedBytes(savedGameFile.bytes);
            if (gameStruct == null || !gameStruct.hasBeenSet)
            {
                Debug.LogError("ERROR: Game.LoadSavedGameFromFile: could not read a game from " + savedGameFile.NameWithExtension);
                return;
            }
            _LoadSavedGameFromGameStruct(gameStruct, newLoadingSpeed);
        }

        /// <summary>
        /// Makes the struct current and has the room transitioner load its current room. Creatures
        /// of the game being left go back to their pools first, so no stale ones stay linked (as
        /// NetworkMessage_HandshakeWithRelayServer does). Players keep their saved positions.
        /// </summary>
        public void _LoadSavedGameFromGameStruct(GameStruct gameStruct, LoadingSpeed newLoadingSpeed)
        {
            GameStruct previousGameStruct = currentGameStruct;
            if (previousGameStruct != null && previousGameStruct != gameStruct)
            {
                previousGameStruct.netIDDatabase.ReturnBehavioursToPools(true);
            }

            currentGameStruct = gameStruct;
            ushort roomNumber = gameStruct.CurrentDungeonRoomStruct.RoomNumber;
            Debug.Log("Game: Loading game " + gameStruct.SavefileIDAsString + " at room " + roomNumber + "...");

            bool repositionPlayerCreatures = false;
            bool saveGameWhenDone = false;
            dungeonRoomTransitioner.BeginTransitioningToRoom(NetID.zero, roomNumber, newLoadingSpeed, repositionPlayerCreatures, saveGameWhenDone);
        }

        public void DeleteAllSavedGameFiles()
        {
            FileSystem fileSystem = app.fileSystem;
            foreach (File file in fileSystem.SavedGameFiles)
            {
                fileSystem.DeleteFile(file);
            }
            lastSavedGameFileLoaded = null;
            _alertBox.ClearAlertsWithID(AlertID.DeleteSavedGames);

            category_play_load.RebuildCategoryItemsForSavedGames();
            CanvasMenu menu = _canvasMenu;
            if (menu.IsActive && menu.CurrentCategory == category_play_load) menu.SetCategoryAndUpdateAppearance(category_play_load, true);
        }

        public GameMode CurrentGameMode => currentGameStruct.gameMode;

        public bool CheatsAreActive => cheatLinesCanvas.IsActive;

        #endregion
        #region Scripted Sequences

        /// <summary>
        /// The most recently started sequence still running, or null.
        /// </summary>
        public ScriptedSequence CurrentScriptedSequence
        {
            get
            {
                int count = currentScriptedSequences.Count;
                return count > 0 ? currentScriptedSequences[count - 1] : null;
            }
        }

        public ScriptedSequence GetCurrentScriptedSequence(ScriptedSequenceID id)
        {
            for (int i = currentScriptedSequences.Count - 1; i >= 0; i--)
            {
                ScriptedSequence sequence = currentScriptedSequences[i];
                if (sequence.id == id) return sequence;
            }
            return null;
        }

        /// <summary>
        /// Each sequence removes itself from currentScriptedSequences as it returns.
        /// </summary>
        public void ReturnScriptedSequencesToPool()
        {
            while (currentScriptedSequences.Count > 0)
            {
                currentScriptedSequences[currentScriptedSequences.Count - 1].ReturnScriptedSequenceToPool();
            }
        }

        #endregion
        #region Camera & HUDs

        public Camera MainUnityCamera => gameCamera.UnityCamera;

        /// <summary>
        /// Half the width the camera shows at its default size: how far a player on screen can see
        /// to either side.
        /// </summary>
        public float MaxEyesightDistance => gameCamera.DefaultSize * Screen.width / Screen.height;

        /// <summary>
        /// The camera follows player 1's creature, or the couch co-op target between all players.
        /// With applyCameraOffset it jumps there now; otherwise it eases there from wherever it was
        /// offset to (as by a quasi-modal canvas).
        /// </summary>
        public void SetAndWarpCameraToPlayer1CreatureOrCouchCoopCameraTarget(bool applyCameraOffset)
        {
            Transform target;
            Creature targetCreature = null;
            if (TotalHumanPlayers > 1)
            {
                couchCoopCameraTarget.Update();
                target = couchCoopCameraTarget.transform;
            }
            else
            {
                targetCreature = activeHumanPlayers.Count > 0 ? activeHumanPlayers[0].creature : null;
                if (!targetCreature) return;
                target = targetCreature.body.centerPoint;
            }

            gameCamera.SetTarget(target, targetCreature);
            if (applyCameraOffset) gameCamera.WarpToTarget();
        }

        /// <summary>
        /// One human player uses the singleplayer HUD. In couch co-op each player gets a copy of it
        /// turned into a co-op panel, made the first time a game has that many players.
        /// </summary>
        public void AssignPlayerHUDs()
        {
            int totalPlayers = TotalHumanPlayers;
            bool couchCoop = totalPlayers > 1;
            for (int i = 0; i < totalPlayers; i++)
            {
                HUD_Singleplayer hud;
                if (couchCoop)
                {
                    while (couchCoopHuds.Count <= i)
                    {
                        HUD_Singleplayer copy = Instantiate(hud_singleplayer, hud_singleplayer.transform.parent);
                        copy.OnGameAwake();
                        couchCoopHuds.Add(copy);
                    }
                    hud = couchCoopHuds[i];
                    hud.InitForCouchCoop(i, totalPlayers);
                }
                else
                {
                    hud = hud_singleplayer;
                }

                Player player = activeHumanPlayers[i];
                player.hud = hud;
                // The health bar shows the player's own render texture, whichever HUD it is on.
                hud.damageBar.rawImage.texture = player.HealthbarRenderTextureContainer.renderTextureCamera.renderTexture;
                hud.SetActiveIfNeeded();
                hud.SetCanvasEnabled(true);
                Creature creature = player.creature;
                if (creature) hud.SetEverything(creature);
            }

            if (couchCoop) hud_singleplayer.HardReset();
            for (int i = couchCoop ? totalPlayers : 0; i < couchCoopHuds.Count; i++)
            {
                couchCoopHuds[i].HardReset();
                couchCoopHuds[i].SetInactiveIfNeeded();
            }
            ScaleCouchCoopHuds();
        }

        /// <summary>
        /// Shrinks the co-op HUD row, never enlarges it, so that it fits between the horizontal
        /// screen bounds at the current UI scale.
        /// </summary>
        public void ScaleCouchCoopHuds()
        {
            float scale = 1f;
            int totalPlayers = TotalHumanPlayers;
            if (totalPlayers > 1)
            {
                float neededWidth = totalPlayers * HUD_Singleplayer.CouchCoopHudWidth + (totalPlayers + 1) * CouchCoopHudGap;
                neededWidth *= option_uiScale.UpscalePercentage;
                // The bounds option is a percentage kept on each side, so 95 leaves 90% of the width.
                float availableWidth = Screen.width * (2f * option_screenBounds_horizontal.ByteAmount / 100f - 1f);
                scale = Mathf.Min(1f, availableWidth / neededWidth);
            }
            couchCoopHudContainer.localScale = new Vector3(scale, scale, 1f);
        }

        /// <summary>
        /// Brings the HUDs back after a cutscene hid them, refreshed for each player's creature.
        /// </summary>
        public void UpdatePlayerHuds()
        {
            hudCanvas.SetActiveIfNeeded();
            foreach (Player player in activeHumanPlayers)
            {
                Creature creature = player.creature;
                if (player.hud && creature) player.hud.SetEverything(creature);
            }
        }

        /// <summary>
        /// Each player index has its own container, made from the template on first use.
        /// </summary>
        public HealthbarRenderTextureContainer GetHealthbarRenderTextureContainer(int playerIndex)
        {
            if (playerIndex < 0)
            {
                Debug.LogError("ERROR: Game.GetHealthbarRenderTextureContainer: playerIndex is " + playerIndex);
                return null;
            }
            HealthbarRenderTextureContainer template = healthbarRenderTextureContainerPrefab;
            while (healthbarRenderTextureContainers.Count <= playerIndex)
            {
                HealthbarRenderTextureContainer container = Instantiate(template, template.transform.parent);
                container.InitContainer(healthbarRenderTextureContainers.Count);
                healthbarRenderTextureContainers.Add(container);
            }
            return healthbarRenderTextureContainers[playerIndex];
        }

        public ModifierUI ModifierUIForChest => hud_singleplayer.modifierUIForChest;

        public float DefaultButtonGlyphSize => defaultButtonGlyphRectTransform.sizeDelta.x;

        /// <summary>
        /// Each new gib sorts above the ones before it.
        /// </summary>
        public int NextGibOrderNumber
        {
            get
            {
                gibOrderNumber = gibOrderNumber >= short.MaxValue ? 1 : gibOrderNumber + 1;
                return gibOrderNumber;
            }
        }

        public SkillDetail[] DummyEmptySkillDetails { get; } = new SkillDetail[0];

        public bool CanPlayMinorSoundEffects
        {
            get
            {
                // Muted while the room is loading and for the first moment of its reveal.
                DungeonRoomTransitioner transitioner = dungeonRoomTransitioner;
                if (transitioner.IsRevealingRoom) return transitioner.minorSoundEffectPreventionTimer.IsDone;
                return !transitioner.IsLoadingOrRevealingRoom;
            }
        }

        public bool IsLoadingOrRevealingRoom => dungeonRoomTransitioner.IsLoadingOrRevealingRoom;

        #endregion
        #region Screen & UI Scale

        /// <summary>
        /// The menu's width is enforced again; the enforcer then calls OnScreenResolutionChanged.
        /// </summary>
        public void UpdateCanvasUI()
        {
            _canvasMenu.widthEnforcer.StartEnforcing();
            _canvasMenu.NeedsToUpdateAppearance();
        }

        /// <summary>
        /// The canvas scalers are already set by Option_UIScale; what is laid out in pixels follows.
        /// </summary>
        public void OnUIScaleChanged()
        {
            UpdateCanvasUI();
            ScaleCouchCoopHuds();
        }

        public void OnScreenResolutionChanged()
        {
            _canvasMenu.ResizeContainer();
            titleScreen.OnScreenResolutionChanged();

            Category currentCategory = _canvasMenu.CurrentCategory;
            if (_canvasMenu.IsActive && currentCategory) currentCategory.OnScreenResolutionChanged();

            // Co-op panels are placed from the screen width; the singleplayer HUD is anchored.
            int totalPlayers = TotalHumanPlayers;
            if (totalPlayers > 1)
            {
                for (int i = 0; i < totalPlayers; i++)
                {
                    activeHumanPlayers[i].hud.OnScreenResolutionChanged(i, totalPlayers);
                }
            }
            ScaleCouchCoopHuds();
        }

        #endregion
        #region Callbacks

        /// <summary>
        /// OutputLogger has written errorText to the log; the banner tells the player where to
        /// read it.
        /// </summary>
        public void OnCriticalError(StringBuilder errorText)
        {
            criticalErrorCanvas.Show();
        }

        /// <summary>
        /// The editor takes over the screen from the title screen and the menu it was launched
        /// from. It empties and carves the current room of a game struct, so one is made, with a
        /// blank room 0 as its current room, if none exists.
        /// </summary>
        public void OnDungeonEditorStarted()
        {
            db.gameState_showingTitleScreen.RemoveFromStackIfNeeded();
            _canvasMenu.SlideDown(true);
            if (currentGameStruct != null) return;
            currentGameStruct = new GameStruct();
            DungeonRoomStruct roomStruct = new DungeonRoomStruct(0);
            roomStruct.AssignNewNetID(currentGameStruct.netIDDatabase, NetIDType.Master);
            currentGameStruct.netIDDatabase.InsertDungeonRoomStruct(roomStruct);
            currentGameStruct.CurrentDungeonRoomNetID = roomStruct.netID;
        }

        /// <summary>
        /// While the screen is black between rooms: popups tied to the old room go, the gib order
        /// restarts, and assets nothing refers to any more are unloaded.
        /// </summary>
        public void OnDungeonRoomTransitionerHasMadeScreenGoCompletelyBlack()
        {
            offeringPopup.HardReset();
            gibOrderNumber = 0;
            Resources.UnloadUnusedAssets();
        }

        public void OnRoomIsBeingRevealed(ushort roomNumber)
        {
            roomInfoPanel.SetForRoomStruct(currentGameStruct.CurrentDungeonRoomStruct);
            account.OnReachedRoom(roomNumber);
        }

        /// <summary>
        /// Connects through the relay client, which shows the connecting alert and handshakes
        /// with the server given by Network.SetPendingServerStruct.
        /// </summary>
        public void ConnectToRelayServer(NetworkClientIntention intention)
        {
            device.SetRelayClientAsCurrentGameClient();
            device.currentGameClient.ConnectToServer(intention);
        }

        #endregion
    }
}
