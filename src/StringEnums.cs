/*
 * Declares the game's small sets of named values: UI animation states, alert and menu identifiers,
 * gameplay IDs for bosses, blessings, classes and conversations, and input and chat categories.
 * Most sets are backed by byte, the ID sets by ushort, one by sbyte and ComparisonIconType by the
 * default int, and the backing type caps the largest value each can hold. Members without an
 * explicit number are numbered from zero in declaration order, so in those enums default(T) is the
 * first member.
 */
namespace Tallowmere2 {
	public enum AchievementBannerState : byte { 
		Null,
		BecomingVisible,
		Showing,
		FadingOut,
	}
	public enum AlertBoxState : byte { 
		Hidden,
		FadingIn,
		Showing,
		FadingOut,
	}
	/// <summary>
	/// Twenty implicitly numbered members, 0 to 19. Inserting one mid-list renumbers every member
	/// after it, so if these bytes are ever stored or sent, new IDs belong at the end.
	/// </summary>
	public enum AlertID : byte { 
		Generic,
		ConnectingToServer,
		SavingCharacters,
		ListeningForControllerButton,
		ListeningForKeyCode,
		RetrievingInternetGameList,
		RetrievingRelayServers,
		RejoinGameChecker,
		DeleteHighScores,
		DeleteSavedGames,
		ExitApp,
		ResetTaskProgress,
		PromptToSkipCutscene,
		DeleteSingleSavedGame,
		SubmittingGameClientFeedback,
		ControllerDisconnected,
		ForceQuittingDueToError,
		DownloadingLanguage,
		SignIn,
		SignOut,
	}
	public enum AnchoredPositionLerperBehaviour : byte { 
		Generic,
		DialogueBoxArrow,
	}
	/// <summary>
	/// Only 0 and 4 are named. Casting 1, 2 or 3 to AppMode still compiles and runs, but it gives
	/// an unnamed value that Enum.IsDefined rejects.
	/// </summary>
	public enum AppMode : byte { 
		RegularGameClient = 0,
		HeadlessServer = 4,
	}
	public enum BasicNoteID : byte { 
		Generic,
		Unity,
		InControl,
		LiteNetLib,
		DiscordRPC,
	}
	public enum BasicPresence : byte { 
		Null,
		ConfiguringOptions,
		ViewingHighScores,
		ViewingAchievements,
		BrowsingLeaderboards,
		ViewingTitleScreen,
		SelectingNewGame,
		BrowsingSavedGames,
		BrowsingOnlineGames,
		SettingUpOnlineGame,
		ViewingGameInfo,
		ReadingVersionNotes,
	}
	public enum BigRoomNameState : byte { 
		Null,
		Visible,
		FadingOut,
	}
	/// <summary>
	/// Explicit values 0 to 9 keep each blessing's number fixed even if members are reordered, and
	/// the ushort backing leaves room up to 65535.
	/// </summary>
	public enum BlessingID : ushort { 
		Null = 0,
		WispHealing = 1,
		DarkCorruption = 2,
		LovelyHairball = 3,
		StaticCharge = 4,
		Speedy = 5,
		MasterBeam = 6,
		LeafShield = 7,
		StormCloud = 8,
		Multishot = 9,
	}
	public enum BloatState : byte { 
		Null,
		Tapping,
		Chirping,
	}
	public enum BloodSplashIntensity : byte { 
		Default,
		FallenCorpse,
	}
	public enum BloodType : byte { 
		Red,
		Mechanical,
	}
	public enum BoomerangProjectileState : byte { 
		Null,
		GoingToTarget,
		ReturningToOwner,
	}
	public enum BossID : ushort { 
		Null,
		FireSpitterBoss,
		LightningBoss,
		KatanaBoss,
		Hydra,
	}
	public enum BuffGoodness : byte { 
		Null,
		IsGood,
		IsBad,
	}
	/// <summary>
	/// Null = 0 is the only member, so any other BuffID value cast from a number is unnamed.
	/// </summary>
	public enum BuffID : ushort { 
		Null = 0,
	}
	public enum ButtonIndex : byte { 
		Primary = 0,
		Secondary = 1,
	}
	public enum CanvasGroupPulserState : byte { 
		Null,
		Revealing,
		Visible,
		Hiding,
		Hidden,
	}
	public enum CanvasGroupPulserType : byte { 
		Automatic,
		Manual,
	}
	public enum CanvasMenuItemContainer : byte { 
		Default,
		ForNewGame,
	}
	public enum CanvasMenuItemSelectedBorderState : byte { 
		Null,
		ZoomingIn,
		FadingOut,
	}
	public enum CanvasMenuItemType : byte { 
		CanvasMenuItem,
		LobbyClientDiv,
		NetworkGameDiv,
	}
	public enum CanvasMenuRightPanelMode : byte { 
		Null,
		Generic,
		InventoryItem,
		About,
		Skill,
		LoadSavedGame,
		OnlineDungeonSetup,
		Empty,
		CoreAttributes,
		Blessings,
		Task,
		NewGame,
		ViewLeaderboardEntry,
		Journal,
	}
	public enum CanvasMenuState : byte { 
		Null,
		SlidingIn,
		Showing,
		SlidingOut,
	}
	/// <summary>
	/// Values run from 0 to 73 with no gaps, and the byte backing caps any future entry at 255.
	/// </summary>
	public enum CategoryID : byte { 
		Null = 0,
		MainMenu = 1,
		Play = 2,
		Play_New = 3,
		Play_Load = 4,
		Options = 5,
		AdvancedOptions = 6,
		CosmeticOptions = 7,
		Language = 8,
		VideoOptions = 9,
		ScreenResolutions = 10,
		AntiAliasing = 11,
		TargetFramerate = 12,
		UIScale = 13,
		AudioOptions = 14,
		MasterVolume = 15,
		Play_Singleplayer = 16,
		Play_LocalCoop = 17,
		NetworkCoop = 18,
		GameSetup = 19,
		GameSetup_PlayerX = 20,
		GameSetup_Character = 21,
		GameSetup_NewCharacter = 22,
		GameSetup_SelectClass = 23,
		GameSetup_SelectCreatureBody = 24,
		GameSetup_SelectDifficulty = 25,
		GameSetup_SelectGameMode = 26,
		Input = 27,
		Input_Touchscreen = 28,
		KeyboardProfile_Browse = 29,
		KeyboardProfile_Manage = 30,
		KeyboardProfile_New = 31,
		KeyboardProfile_ViewEdit = 32,
		ControllerProfile_ViewEdit = 33,
		Inventory = 34,
		Inventory_Weapons = 35,
		Inventory_ManageItem = 36,
		Inventory_Skills = 37,
		Inventory_CoreAttributes = 38,
		Inventory_OtherItems = 39,
		Inventory_Runes = 40,
		Inventory_Potions = 41,
		Inventory_Shields = 42,
		Inventory_Blessings = 43,
		Inventory_Journal = 44,
		Blacksmith = 45,
		Blacksmith_ForgeWeapon = 46,
		Merchant = 47,
		Merchant_BuyFromMerchant = 48,
		Merchant_SellToMerchant = 49,
		Merchant_BuybackFromMerchant = 50,
		DungeonEditor_SpawnObject = 51,
		DungeonEditor_SaveRoom = 52,
		Network_ConnectToTallowmereDotNet = 53,
		Network_GameServers = 54,
		Network_HostPersonalServer = 55,
		Network_HostRelayServer = 56,
		Network_HostPrivateGame = 57,
		Network_JoinPrivateGame = 58,
		Network_JoinGameDirectly = 59,
		NetworkHostSetup = 60,
		NetworkCoopPreGame = 61,
		SelectServer = 62,
		InternetGames = 63,
		HighScores = 64,
		VersionNotes = 65,
		About = 66,
		Achievements = 67,
		Credits = 68,
		Mouse = 69,
		InputForSpecificPlayer = 70,
		Leaderboards = 71,
		ContextMenuForFilterGroup = 72,
		ControllerInputModules = 73,
	}
	/// <summary>
	/// Values run from 0 to 27. Element variants such as AxeMaster_Fire (23) come after all the
	/// base classes rather than beside AxeMaster (1), so a variant cannot be found from its base by
	/// adding a small offset.
	/// </summary>
	public enum CharacterClassID : ushort { 
		Null = 0,
		AxeMaster = 1,
		FireSpitter = 2,
		Conductor = 3,
		Bushi = 4,
		Archer = 5,
		PotionMaster = 6,
		ScytheJumper = 7,
		Torturer = 8,
		FireWeaver = 9,
		PoisonSpitter = 10,
		ArcaneSpitter = 11,
		PoisonWeaver = 12,
		Grenadier = 13,
		ArcaneWeaver = 14,
		Outlander = 15,
		Bloat = 16,
		ArcaneArcher = 17,
		PoisonArcher = 18,
		Zaerie = 19,
		GoldenZaerie = 20,
		Outlander_Poison = 21,
		AxeMaster_Arcane = 22,
		AxeMaster_Fire = 23,
		AxeMaster_Lightning = 24,
		AxeMaster_Poison = 25,
		Grenadier_Lightning = 26,
		Grenadier_Poison = 27,
	}
	public enum ChatLogMessageType : byte { 
		MessageFromPlayer,
		MessageFromServer,
	}
	public enum ChatPanelMessageType : byte { 
		Null = 0,
		PlayerMessage = 1,
		ServerMessage = 2,
		LevelUp = 3,
		System = 4,
		Controller = 5,
		System_Minimal = 6,
		SimpleItemAcquired = 7,
		RewardAcquired = 8,
		ItemPurchasedOrSold = 9,
		PlayerCustomEmote = 10,
	}
	public enum ChatPanelRowState : byte{ 
		Visible,
		FadingOut,
	}
	public enum Check : byte { 
		Front,
		FrontAndBehind,
	}
	public enum CheckmarkPosition : byte { 
		Hidden,
		Visible_Default,
		Visible_Higher
	}
	public enum ColorLerperProfile : byte { 
		Default,
		KeepActiveOnFinish,
	}
	/// <summary>
	/// No backing type is given, so this enum is int-sized at four bytes, unlike the byte-backed
	/// enums around it.
	/// </summary>
	public enum ComparisonIconType { 
		Null,
		Worse,
		Neutral,
		Better,
		New,
	}
	public enum ConfirmationColor : byte { 
		Green,
	}
	public enum ConnectionStatus : byte { 
		Null,
		Offline,
		Online,
	}
	/// <summary>
	/// Backed by a signed byte: 1 means consuming is allowed, and each negative value names the
	/// reason it is not, for example -2 for a creature already at full health. No member is 0, so
	/// default(ConsumptionAvailability) matches none of them.
	/// </summary>
	public enum ConsumptionAvailability : sbyte {
		AbleToConsume = 1,
		CreatureNotAlive = -1,
		CreatureHasFullHealth = -2,
		NotAPotion = -3,
		RoomDoesNotAllowHealing = -4,
		CreatureIsNull = -5,
	}
	public enum ControllerInputModuleType : byte { 
		Default,
		InControl_Native,
		InControl_Legacy,
		SteamInput,
	}
	/// <summary>
	/// Player n is stored as n + 1, for example Player3 = 4. The value 1 has no name, and Null is
	/// 0.
	/// </summary>
	public enum ControllerProfileID : byte {
		Null = 0,
		Player1 = 2,
		Player2 = 3,
		Player3 = 4,
		Player4 = 5 }
	public enum ControlsPanelState : byte { 
		Null,
		BecomingVisible,
		Visible,
		BecomingHidden,
	}
	/// <summary>
	/// Explicit values 0 to 8 in ushort, so each conversation keeps its number if members are
	/// moved.
	/// </summary>
	public enum ConversationID : ushort {
		Null = 0,
		HydraIsInRoom10 = 1,
		Sewers_Cultist_RoomSegment1 = 2,
		Wisp = 3,
		HomeGuard_HowToUseShield = 4,
		DemoEnd_LadyTallowmere = 5,
		DemoEnd_Cultist01 = 6,
		DemoEnd_Cultist02 = 7,
		DemoEnd_Guard01 = 8,
	}
}
