/*
 * Declares the shared numeric identifiers and small inspector-editable records used across the
 * game's systems, including offerings, options, overlays, projectiles, rarities, rewards, room
 * modifiers, session actions, tabs, tags and tasks. Each enum states its underlying type and gives
 * every member an explicit number, so a member's value does not depend on its position in the
 * list. Most enums put Null, None or a default member at 0, which is also what an unassigned field
 * of that type holds. Several enums group members into blocks by hundreds or thousands, with
 * unassigned numbers between the blocks. The structs pair Unity objects with plain values so Unity
 * can serialize them.
 */
namespace Tallowmere2
{
    /// <summary>
    /// The underlying type is ushort because members reach 1002, which a byte cannot hold. Members
    /// fall into numeric blocks: single items from 1 to 43, then blocks at 100, 200, 300, 400, 500,
    /// 600, 700, 800, 900 and 1000. The block base can be recovered with integer division, for
    /// example Goblet_Arcane 503 / 100 = 5.
    /// </summary>
    public enum OfferingID : ushort {
        Null                                                        =   0,
        /// <summary>
        /// InventoryItem sits alone before the specific offerings, which start at 2. The numbers 3,
        /// 4 and 10 have no member. Casting one of them still compiles and yields an OfferingID,
        /// but Enum.IsDefined returns false for it and ToString prints the bare number.
        /// </summary>
        InventoryItem                                               =   1,

        StoneOfDiashan                                              =   2,
        Ankh                                                        =   5,
        PowerStar                                                   =   6,
        Stopwatch                                                   =   7,
        Clover                                                      =   8,
        Crown                                                       =   9,
        MysteryMask                                                 =  11,
        SoulContainer                                               =  12,
        CasinoCoin                                                  =  13,
        Rose                                                        =  14,
        HeartPiece_Small                                            =  15,
        HeartPiece_Large                                            =  16,
        Compass                                                     =  17,
        Skull                                                       =  18,
        Eyeball                                                     =  19,
        Eyeball_Bloodshot                                           =  20,
        RabbitFoot                                                  =  21,
        FaerieInBottle                                              =  22,
        Claw                                                        =  23,
        Feather_AttackPower                                         =  24,
        VampireBat                                                  =  25,
        VampireBat_Super                                            =  26,
        ArcaneHammer                                                =  27,
        LightningHammer                                             =  28,
        Faerie                                                      =  29,
        SpikedBoots                                                 =  30,
        GiantsToe                                                   =  31,
        FlashOfLight                                                =  32,
        Feather_Floaty                                              =  33,
        Feather_AirborneDamage                                      =  34,
        Mole                                                        =  35,
        MagnifyingGlass                                             =  36,
        HeartWithDagger                                             =  37,
        AceOfHearts                                                 =  38,
        FiveOfHearts                                                =  39,
        Bomb                                                        =  40,
        QuestionBox                                                 =  41,
        DoubleHeart                                                 =  42,
        BersekerSkull                                               =  43,


        /// <summary>
        /// Each gem rank is 99 plus the rank, so rank = value − 99; for example GiantGem_Rank3 is
        /// 102.
        /// </summary>
        GiantGem_Rank1                                              = 100,
        GiantGem_Rank2                                              = 101,
        GiantGem_Rank3                                              = 102,
        GiantGem_Rank4                                              = 103,
        GiantGem_Rank5                                              = 104,



        /// <summary>
        /// Across 200 to 213 every weapon member is even and every shield member is odd. Each
        /// action therefore comes as a weapon/shield pair, and value + 1 turns a weapon member into
        /// its shield twin; for example Dice_Weapon_UpgradeToRandomTier 204 becomes
        /// Dice_Shield_UpgradeToRandomTier 205.
        /// </summary>
        Dice_Weapon_RerollAllModifiers                              = 200,
        Dice_Shield_RerollAllModifiers                              = 201,
        Dice_Weapon_RerollOneModifier                               = 202,
        Dice_Shield_RerollOneModifier                               = 203,
        Dice_Weapon_UpgradeToRandomTier                             = 204,
        Dice_Shield_UpgradeToRandomTier                             = 205,
        Dice_Weapon_UpgradeToRandomRarity                           = 206,
        Dice_Shield_UpgradeToRandomRarity                           = 207,

        /// <summary>
        /// The simple upgrades follow the dice at 208 with no gap and keep the same parity.
        /// SimpleUpgrade_Weapon_IncreaseAttackPowerBy5 (212) and
        /// SimpleUpgrade_Shield_IncreaseMaxHealthBy10 (213) pair by number even though their
        /// effects differ by name.
        /// </summary>
        SimpleUpgrade_Weapon_IncreaseTierByOne                      = 208,
        SimpleUpgrade_Shield_IncreaseTierByOne                      = 209,
        SimpleUpgrade_Weapon_IncreaseRarityByOne                    = 210,
        SimpleUpgrade_Shield_IncreaseRarityByOne                    = 211,
        SimpleUpgrade_Weapon_IncreaseAttackPowerBy5                 = 212,
        SimpleUpgrade_Shield_IncreaseMaxHealthBy10                  = 213,



        /// <summary>
        /// The candles use the element order Fire, Poison, Arcane, Physical, Lightning. The goblet
        /// and match blocks use other orders, so an offset inside one block does not map to the
        /// same element in another block.
        /// </summary>
        Candle_Fire                                                 = 300,
        Candle_Poison                                               = 301,
        Candle_Arcane                                               = 302,
        Candle_Physical                                             = 303,
        Candle_Lightning                                            = 304,


        /// <summary>
        /// The eight mushrooms take 400 to 407 with no gaps.
        /// </summary>
        Mushroom_Grey                                               = 400,
        Mushroom_Red                                                = 401,
        Mushroom_Green                                              = 402,
        Mushroom_Orange                                             = 403,
        Mushroom_Rainbow                                            = 404,
        Mushroom_Golden                                             = 405,
        Mushroom_Lightning                                          = 406,
        Mushroom_White                                              = 407,



        /// <summary>
        /// Element offsets here differ from the candles and matches. Arcane is 503 − 500 = 3 here,
        /// while Candle_Arcane gives 302 − 300 = 2 and Match_Arcane gives 601 − 600 = 1. Converting
        /// between these families by adding a fixed distance would pick the wrong element.
        /// </summary>
        Goblet_Fire                                                 = 500,
        Goblet_Poison                                               = 501,
        Goblet_Lightning                                            = 502,
        Goblet_Arcane                                               = 503,
        Goblet_Mystery                                              = 504,
        
        
        
        /// <summary>
        /// The matches have no Physical member, unlike the candles, so only four of the five candle
        /// elements have a match counterpart.
        /// </summary>
        Match_Fire                                                  = 600,
        Match_Arcane                                                = 601,
        Match_Poison                                                = 602,
        Match_Lightning                                             = 603,



        /// <summary>
        /// Tier upgrades start at tier 2. A weapon member is 698 + tier and a shield member is 708
        /// + tier, so ItemTierUpgrade_Tier4_Shield = 708 + 4 = 712. The shield block starts 10
        /// above the weapon block, leaving 704 to 709 unassigned.
        /// </summary>
        ItemTierUpgrade_Tier2_Weapon                                = 700,
        ItemTierUpgrade_Tier3_Weapon                                = 701,
        ItemTierUpgrade_Tier4_Weapon                                = 702,
        ItemTierUpgrade_Tier5_Weapon                                = 703,
        ItemTierUpgrade_Tier2_Shield                                = 710,
        ItemTierUpgrade_Tier3_Shield                                = 711,
        ItemTierUpgrade_Tier4_Shield                                = 712,
        ItemTierUpgrade_Tier5_Shield                                = 713,


        /// <summary>
        /// Rarity upgrades start at rarity 2, matching the RarityID numbers 2 to 7. A weapon member
        /// is 718 + rarity and a shield member is 728 + rarity, so RarityUpgrade_Rarity5_Shield =
        /// 728 + 5 = 733.
        /// </summary>
        RarityUpgrade_Rarity2_Weapon                                = 720,
        RarityUpgrade_Rarity3_Weapon                                = 721,
        RarityUpgrade_Rarity4_Weapon                                = 722,
        RarityUpgrade_Rarity5_Weapon                                = 723,
        RarityUpgrade_Rarity6_Weapon                                = 724,
        RarityUpgrade_Rarity7_Weapon                                = 725,
        RarityUpgrade_Rarity2_Shield                                = 730,
        RarityUpgrade_Rarity3_Shield                                = 731,
        RarityUpgrade_Rarity4_Shield                                = 732,
        RarityUpgrade_Rarity5_Shield                                = 733,
        RarityUpgrade_Rarity6_Shield                                = 734,
        RarityUpgrade_Rarity7_Shield                                = 735,


        /// <summary>
        /// As in the 200 block, weapon members here are even and shield members odd, so 800 + 2k
        /// and 801 + 2k name the same effect for weapons and shields; for example 806 and 807 form
        /// the merchant pair.
        /// </summary>
        WeaponTiersInChestsAreIncreasedByOne                        = 800,
        ShieldTiersInChestsAreIncreasedByOne                        = 801,
        WeaponRaritiesInChestsAreIncreasedByOne                     = 802,
        ShieldRaritiesInChestsAreIncreasedByOne                     = 803,
        WeaponsInChestsHaveIncreasedAttackPower                     = 804,
        ShieldsInChestsHaveIncreasedMaxHealth                       = 805,
        WeaponsFromMerchantsHaveIncreasedAttackPower                = 806,
        ShieldsFromMerchantsHaveIncreasedMaxHealth                  = 807,



        /// <summary>
        /// Sword ranks are 899 + rank, giving AttackPowerSword_Rank4 = 903. There are four ranks,
        /// against five gem ranks and three conch ranks.
        /// </summary>
        AttackPowerSword_Rank1                                      = 900,
        AttackPowerSword_Rank2                                      = 901,
        AttackPowerSword_Rank3                                      = 902,
        AttackPowerSword_Rank4                                      = 903,



        /// <summary>
        /// Conch ranks are 999 + rank, so ConchShell_Rank2 is 1001. These are the only members
        /// above 255 and they set the ushort requirement.
        /// </summary>
        ConchShell_Rank1                                            =1000,
        ConchShell_Rank2                                            =1001,
        ConchShell_Rank3                                            =1002,

    }
    
    
    /// <summary>
    /// The four Input sub-groups come after Advanced and Cosmetic at 7 to 10, not next to Input at
    /// 2. A test such as value ≥ Input and value &lt; Video would therefore miss them.
    /// </summary>
    public enum OptionGroup : byte {
    	Null                    =   0,
		Audio                   =   1,
		Input                   =   2,
		Video                   =   3,
		General                 =   4,
        Advanced                =   5,
        Cosmetic                =   6,
        Input_Mouse             =   7,
        Input_KeyboardBindings  =   8,
        Input_ControllerBindings=   9,
        Input_Touchscreen       =  10,
    }


    /// <summary>
    /// The values run to 1200, so the type must be ushort. Members are grouped by hundreds, and
    /// STOP at 99 separates the first block from the rest.
    /// </summary>
    public enum OptionID : ushort {
        Null                                        =   0,
        
        AntiAliasing                                =   1,
        Blood                                       =   2,
        VerticalSync                                =   3,
        TargetFramerate                             =   4,
        Fullscreen                                  =   5,
        XInput                                      =   6,
        UIScale                                     =   7,
        ShakeCameraOnHit                            =   8,
        ShakeUIOnHit                                =   9,
        LowHealthChime                              =  10,
        MasterVolume                                =  11,
        MusicVolume                                 =  12,
        SpeechVolume                                =  13,
        ShowPingBar                                 =  14,
        ShowBattery                                 =  15,
        VibrateController                           =  16,
        ShowFloatingText                            =  17,
        ShowSootParticles                           =  18,
        UsePostProcessingEffects                    =  19,
        AmbienceVolume                              =  20,
        ParticleDensity                             =  21,
        HideMouseCursor                             =  22,
        DebrisLimit                                 =  23,
        DecalLimit                                  =  24,
        AutoSave                                    =  25,

		// Stop enum.
        STOP                                        =  99,

        /// <summary>
        /// Every member before STOP is at most 25, and every member after it, starting here, is at
        /// least 100. A plain numeric comparison against STOP = 99 therefore splits the first block
        /// from all later groups without listing them.
        /// </summary>
        ShowDebugPanel                              = 100,
        ShowFPS                                     = 101,
        DebugPanel_ShowVerticalSync                 = 102,
        DebugPanel_ShowGraphicsDeviceName           = 103,
        DebugPanel_ShowProjectileStructCount        = 104,
        DebugPanel_ShowTimeScale                    = 105,
        DebugPanel_ShowGameState                    = 106,
        DebugPanel_ShowRoomTransitionerState        = 107,
        DebugPanel_ShowKeyInfo                      = 108,
        
        MoveCamera                                  = 200,
        
        /// <summary>
        /// These two members use capitals like STOP, unlike the rest of the enum. They sit in their
        /// own hundred and are kept as plain members.
        /// </summary>
        KEYBOARD_PROFILES                           = 300,
        CONTROLLER_PROFILES                         = 301,
        
        UseRichPresence_Steam                       = 400,
        UseRichPresence_Discord                     = 401,
        
        /// <summary>
        /// The mouse options use 500 to 505 with no gaps. Of these, only Mouse_LockCursor does not
        /// name a button or the wheel.
        /// </summary>
        Mouse_LeftClick_Attack                      = 500,
        Mouse_RightClick_Shield                     = 501,
        Mouse_Wheel_WeaponSelector                  = 502,
        Mouse_Wheel_WeaponQuickSwap                 = 503,
        Mouse_Wheel_Menus                           = 504,
        Mouse_LockCursor                            = 505,

        Keyboard_NumbersNavigateTabs                = 600,
        Keyboard_NumbersNavigateWeapons             = 601,
        
        /// <summary>
        /// The touchscreen options are split into blocks at 720, 740 and 760 within the 700s.
        /// </summary>
        Touchscreen_Movement_Type                   = 720,
        Touchscreen_Movement_SliderThreshold        = 721,
        Touchscreen_Movement_ArrowGap               = 722,
        Touchscreen_Movement_IconSize               = 723,
        Touchscreen_Movement_IconStyle              = 724,
        Touchscreen_Movement_IconOpacity            = 725,

        /// <summary>
        /// Numbers 740 to 745 hold the action-button options. Per the existing marker, one number
        /// in this run has no member.
        /// </summary>
        Touchscreen_Actions_ButtonLayout            = 740,
        Touchscreen_Actions_ButtonOrder             = 741,
        /* unused */                                // 742
        Touchscreen_Actions_IconSize                = 743,
        Touchscreen_Actions_IconOpacity             = 744,
        Touchscreen_Actions_BackgroundOpacity       = 745,

        /// <summary>
        /// The position members alternate X (even) and Y (odd). Each control's pair is therefore
        /// value and value + 1: MovementArrows is 760/761 and ActionButtons is 762/763.
        /// </summary>
        Touchscreen_PositionX_MovementArrows        = 760,
        Touchscreen_PositionY_MovementArrows        = 761,
        Touchscreen_PositionX_ActionButtons         = 762,
        Touchscreen_PositionY_ActionButtons         = 763,

        /// <summary>
        /// This member is the only one in the 800 block. The next block starts at 900.
        /// </summary>
        QuickHeal_ShowButton_HealthPercentageThreshold = 800,

        ShareAnonymousStatsWithDev                  = 900,
        ShareErrorsWithDev                          = 901,
        
        /// <summary>
        /// Horizontal and vertical bounds are a consecutive pair at 1000 and 1001.
        /// </summary>
        ScreenBounds_Horizontal                     = 1000,
        ScreenBounds_Vertical                       = 1001,
        
        ControllerInputModule                       = 1100,
        
        SignInAutomatically                         = 1200,
    }
    
    
    /// <summary>
    /// The four values alternate resting and moving states. Hidden 0 and Visible 2 are the resting
    /// ones, with BecomingVisible 1 and BecomingHidden 3 between them. An unassigned field reads as
    /// Hidden.
    /// </summary>
    public enum OverlayState : byte {
        Hidden              = 0,
        BecomingVisible     = 1,
        Visible             = 2,
        BecomingHidden      = 3,
    }



    /// <summary>
    /// Generic is 0, so a field of this type that is never set reads as Generic. The two couch
    /// co-op members follow at 1 and 2.
    /// </summary>
    public enum OverlayType : byte {
        Generic             = 0,
        CouchCoopStun       = 1,
        CouchCoopPoison     = 2,
    }



    /// <summary>
    /// Marking the struct Serializable lets Unity save and show its public fields in the inspector.
    /// The particle system is an object reference that can be null, while the int is a value that
    /// defaults to 0.
    /// </summary>
    [System.Serializable]      
    public struct ParticleSystemData {
        public UnityEngine.ParticleSystem particleSystem;
        public int amount;
    }
    
    
    
    /// <summary>
    /// The styles form two runs, 0 to 2 and 100 to 101, with nothing between. Comparing a value
    /// with 100 splits the first run from the second.
    /// </summary>
    public enum PedestalPresentingStyle : byte {
        None                = 0,
        BasicWhite          = 1,
        UncommonBlue        = 2,
        Rusted            = 100,
        Golden            = 101,
    }
    
    
    
    /// <summary>
    /// The struct is serializable so Unity can store it in a list on a component. In a default
    /// instance, name and rays are null, style is None, and glowColor has all four components at 0.
    /// </summary>
    [System.Serializable]
    public struct PedestalPresentingProfile {
        public string name;
        public PedestalPresentingStyle style;

        public UnityEngine.ParticleSystem rays;
        public UnityEngine.Color glowColor;
    }



    /// <summary>
    /// The values run from 1 to 10 with no member at 7. Null is 0 and marks an unset platform.
    /// </summary>
    public enum PlatformID : byte {
        Null                =   0,
        GenericDesktop      =   1,
        Steam               =   2,
        iOS                 =   3,
        tvOS                =   4,
        GooglePlay          =   5,
        NintendoSwitch      =   6,
        HeadlessServer      =   8,
        XboxOne             =   9,
        GenericAndroid      =  10,
    }



    /// <summary>
    /// No Null member exists. 0 is Singleplayer_Blue, so a field that is never set reads as that
    /// colour, not as "unset". The four co-op colours take 1 to 4, and Coop_Blue (2) is a different
    /// value from Singleplayer_Blue (0).
    /// </summary>
    public enum PlayerColorID : byte {
        Singleplayer_Blue   =  0,
        Coop_Green          =  1,
        Coop_Blue           =  2,
        Coop_Yellow         =  3,
        Coop_Purple         =  4,
    }


    /// <summary>
    /// Soft is 0, so a default field reads as Soft; only an explicit assignment yields Hard.
    /// </summary>
    public enum PlayerDisconnectionType : byte {
        Soft        =   0,
        Hard        =   1,
    }


    /// <summary>
    /// Null at 0 keeps an unset player type apart from both real kinds at 1 and 2.
    /// </summary>
    public enum PlayerType : byte {
        Null            =   0,
        SystemPlayer    =   1,
        HumanPlayer     =   2,
    }
    
    
    /// <summary>
    /// The two active phases are 1 and 2. Null at 0 covers a projectile whose phase has not been
    /// set.
    /// </summary>
    public enum ProjectileCollisionPhase : byte {
        Null                    = 0,
        BouncingOrFlying        = 1,
        Exploding               = 2,
    }



    /// <summary>
    /// The three flight shapes are 1 to 3. Null (0) is the default for an unset field.
    /// </summary>
    public enum ProjectileFlightID : byte {
        Null                    = 0,
        Bounces                 = 1,
        FliesStraight           = 2,
        CurvesThroughAir        = 3,
    }
    
    
    
    /// <summary>
    /// Elemental variants of one projectile are not numbered together. Fireball_Fire is 1,
    /// Fireball_Poison 5 and Fireball_Arcane 9; Grenade is 6 while Grenade_Lightning and
    /// Grenade_Poison are 20 and 21. The element cannot be found from an offset, so variants must
    /// be matched by member.
    /// </summary>
    public enum ProjectileID : ushort {
        Null                    =  0,

        Fireball_Fire           =  1,
        ArrowBlade              =  2,
        StunBomb                =  3,
        Canister                =  4,

        Fireball_Poison         =  5,
        Grenade                 =  6,
        Firewave_Fire           =  7,
        Firewave_Poison         =  8,
        
        Fireball_Arcane         =  9,
        Firewave_Arcane         = 10,
        Boomerang               = 11,
        ArrowBlade_Arcane       = 12,
        ArrowBlade_Poison       = 13,
        DarkEruptionBolt        = 14,
        MasterBeamSwirl         = 15,
        Boomerang_Poison        = 16,
        Leaf                    = 17,
        Temperament             = 18,
        PorcupineQuill          = 19,

        Grenade_Lightning       = 20,
        Grenade_Poison          = 21,
    }



    /// <summary>
    /// This enum has no Null member. ProjectileGoesThrough is 0 and is what a field holds until
    /// something else is assigned.
    /// </summary>
    public enum ProjectilePinwheelInteraction : byte {
        ProjectileGoesThrough       = 0,
        ProjectileBounces           = 1,
        ProjectileGetsDestroyed     = 2,
    }



    /// <summary>
    /// The sizes rise from Tiny 1 to Huge 5 in the order their names give. A numeric comparison
    /// such as size ≥ Large therefore picks Large and Huge, while Null at 0 falls below every size.
    /// </summary>
    public enum ProjectileSizeID : byte {
        Null            = 0,
        Tiny            = 1,
        Small           = 2,
        Regular         = 3,
        Large           = 4,
        Huge            = 5,
    }


    /// <summary>
    /// The numbers do not follow speed. Slow is 1 and Fast is 2, but Default is 0, so a comparison
    /// like speed &lt; Fast also catches Default.
    /// </summary>
    public enum ProjectileSpeed : byte {
        Default     =   0,
        Slow        =   1,
        Fast        =   2,
    }



    /// <summary>
    /// The traits take 1 to 10 with no gaps, and Null at 0 means no trait.
    /// </summary>
    public enum RacialTraitID : ushort {
        Null                    =   0,
        ExtraSpeed              =   1,
        ExtraStunChance         =   2,
        ExtraHealth             =   3,
        ExtraDamage             =   4,
        LightningAOE            =   5,
        ExtraGoldFind           =   6,
        ExtraLuck               =   7,
        ExtraKnockback          =   8,
        ElementalResistance     =   9,
        ExtraCritChance         =  10,
    }
    
    
    
    /// <summary>
    /// The ranks run from Basic 1 to Otherworldly 7. These are the same numbers that the RarityX
    /// parts of RarityTierComboID and the rarity upgrade members use.
    /// </summary>
    public enum RarityID : byte {
        Null                =  0,
        Basic               =  1,
        Uncommon            =  2,
        Rare                =  3,
        Fabled              =  4,
        Legendary           =  5,
        Mythical            =  6,
        Otherworldly        =  7,
    }
    
    
    
    /// <summary>
    /// Each value is (tier − 1) × 7 + rarity, for tiers 1 to 5 and rarities 1 to 7. For example
    /// Tier3_Rarity5 = 2 × 7 + 5 = 19. To go back, tier = (value − 1) / 7 + 1 and rarity = (value −
    /// 1) % 7 + 1, so 19 gives 18 / 7 = 2 → tier 3 and 18 % 7 = 4 → rarity 5. The highest value is
    /// 35, well inside byte.
    /// </summary>
    public enum RarityTierComboID : byte {
        Null                                =     0,
        Tier1_Rarity1                       =     1,
        Tier1_Rarity2                       =     2,
        Tier1_Rarity3                       =     3,
        Tier1_Rarity4                       =     4,
        Tier1_Rarity5                       =     5,
        Tier1_Rarity6                       =     6,
        Tier1_Rarity7                       =     7,

        Tier2_Rarity1                       =     8,
        Tier2_Rarity2                       =     9,
        Tier2_Rarity3                       =    10,
        Tier2_Rarity4                       =    11,
        Tier2_Rarity5                       =    12,
        Tier2_Rarity6                       =    13,
        Tier2_Rarity7                       =    14,

        Tier3_Rarity1                       =    15,
        Tier3_Rarity2                       =    16,
        Tier3_Rarity3                       =    17,
        Tier3_Rarity4                       =    18,
        Tier3_Rarity5                       =    19,
        Tier3_Rarity6                       =    20,
        Tier3_Rarity7                       =    21,

        Tier4_Rarity1                       =    22,
        Tier4_Rarity2                       =    23,
        Tier4_Rarity3                       =    24,
        Tier4_Rarity4                       =    25,
        Tier4_Rarity5                       =    26,
        Tier4_Rarity6                       =    27,
        Tier4_Rarity7                       =    28,

        Tier5_Rarity1                       =    29,
        Tier5_Rarity2                       =    30,
        Tier5_Rarity3                       =    31,
        Tier5_Rarity4                       =    32,
        Tier5_Rarity5                       =    33,
        Tier5_Rarity6                       =    34,
        Tier5_Rarity7                       =    35,
    }
    
    
    
    /// <summary>
    /// The values follow the same pattern as OverlayState. NotReady 0 and Ready 2 are the resting
    /// states, and the two Becoming states at 1 and 3 lie between them. A default field reads as
    /// NotReady.
    /// </summary>
    public enum ReadyState : byte {
        NotReady            =   0,
        BecomingReady       =   1,
        Ready               =   2,
        BecomingNotReady    =   3,
    }



    /// <summary>
    /// The rewards are grouped by thousands: basic statue rewards 1 to 3, potions 1000, mystery
    /// stat rewards 2000, weapon-specific damage 3000 and damage-type bonuses 4000. value / 1000
    /// recovers the group, for example 3007 / 1000 = 3.
    /// </summary>
    public enum RewardID : ushort {
        Null                                        =   0,

        DemonStatueBasic_AttackPowerIncrease        =   1,
        DemonStatueBasic_HealthIncrease             =   2,
        
        DEPRECATED_DemonStatueBasic_Gold            =   3,


        /// <summary>
        /// The four potion rewards take 1000 to 1003 with no gaps.
        /// </summary>
        Potion_BlacksmithsBrew_AttackPowerIncrease  = 1000,
        Potion_MapleSyrup_HealthIncrease            = 1001,
        Potion_RabbitSmoothie_MovementSpeedIncrease = 1002,
        Potion_GenieMist_LuckIncrease               = 1003,

        /// <summary>
        /// The mystery stat rewards run from 2000 to 2032 with no gaps, so 2000 + index walks them
        /// in listed order.
        /// </summary>
        DemonStatueMystery_MovementSpeed            = 2000,
        DemonStatueMystery_Luck                     = 2001,
        DemonStatueMystery_StunOnHitChance          = 2002,
        DemonStatueMystery_ShockOnHitChance         = 2003,
        DemonStatueMystery_DeathstrikeChance        = 2004,
        DemonStatueMystery_AllResist                = 2005,
        DemonStatueMystery_PhysicalResist           = 2006,
        DemonStatueMystery_ArcaneResist             = 2007,
        DemonStatueMystery_FireResist               = 2008,
        DemonStatueMystery_PoisonResist             = 2009,
        DemonStatueMystery_LightningResist          = 2010,
        DemonStatueMystery_ElementalResist          = 2011,
        DemonStatueMystery_CritChance               = 2012,
        DemonStatueMystery_CritDamage               = 2013,
        DemonStatueMystery_LifestealChance          = 2014,
        DemonStatueMystery_LifestealAmount          = 2015,
        DemonStatueMystery_HealthOnKill             = 2016,
        DemonStatueMystery_GoldFind                 = 2017,
        DemonStatueMystery_AttackPower              = 2018,
        DemonStatueMystery_MaxHealth                = 2019,
        DemonStatueMystery_InstantGold              = 2020,
        DemonStatueMystery_HealthRegen              = 2021,
        DemonStatueMystery_StunImmunity             = 2022,
        DemonStatueMystery_PoisonImmunity           = 2023,
        DemonStatueMystery_PainLimitPercentage      = 2024,
        DemonStatueMystery_MerchantDiscount         = 2025,
        DemonStatueMystery_Magnetism                = 2026,
        DemonStatueMystery_MultishotChance          = 2027,
        DemonStatueMystery_BuffDurationExtension    = 2028,
        DemonStatueMystery_ChestFind                = 2029,
        DemonStatueMystery_HeartFind                = 2030,
        DemonStatueMystery_ExtraHeartHeal           = 2031,
        DemonStatueMystery_Knockback                = 2032,

        /// <summary>
        /// The weapon damage rewards take 3000 to 3010.
        /// </summary>
        DemonStatueMystery_ExtraAxeDamage                   = 3000,
        DemonStatueMystery_ExtraKatanaDamage                = 3001,
        DemonStatueMystery_ExtraBowDamage                   = 3002,
        DemonStatueMystery_ExtraStunBombDamage              = 3003,
        DemonStatueMystery_ExtraFlailDamage                 = 3004,
        DemonStatueMystery_ExtraLightningOrbDamage          = 3005,
        DemonStatueMystery_ExtraElementalBallDamage         = 3006,
        DemonStatueMystery_ExtraElementalStaffDamage        = 3007,
        DemonStatueMystery_ExtraGrenadeDamage               = 3008,
        DemonStatueMystery_ExtraBoomerangDamage             = 3009,
        DemonStatueMystery_ExtraScytheDamage                = 3010,

        /// <summary>
        /// The damage-type rewards take 4000 to 4007 and cover elements, melee and ranged, and
        /// elites.
        /// </summary>
        DemonStatueMystery_ExtraPhysicalDamage              = 4000,
        DemonStatueMystery_ExtraArcaneDamage                = 4001,
        DemonStatueMystery_ExtraFireDamage                  = 4002,
        DemonStatueMystery_ExtraLightningDamage             = 4003,
        DemonStatueMystery_ExtraPoisonDamage                = 4004,
        DemonStatueMystery_ExtraMeleeDamage                 = 4005,
        DemonStatueMystery_ExtraRangedDamage                = 4006,
        DemonStatueMystery_ExtraDamageAgainstElites         = 4007,
    }
    
    
    
    /// <summary>
    /// The modifiers run from 1 to 49 with no gaps. The room-size members do rise in the order
    /// their names give (34, 35, 36, 39, 40), but LovelyLoot 37 and RandomBodies 38 lie between
    /// them. A range test from SmallRoom to GinormousRoom would therefore also match those two.
    /// </summary>
    public enum RoomModifierID : ushort {
        Null                        =  0,
        
        Bloatastic                  =  1,
        Spiky                       =  2,
        DoubleTrouble               =  3,
        LargeProjectiles            =  4,
        /// <summary>
        /// LargeProjectiles (4) and HugeProjectiles (5) carry their own numbers here and are not
        /// ProjectileSizeID values, even though the same words appear in both enums.
        /// </summary>
        HugeProjectiles             =  5,
        ExtraAttacks                =  6,
        ExtraKnockback              =  7,
        TankyMonsters               =  8,
        SquishyMonsters             =  9,
        ManyElites                  = 10,
        ExtraChests                 = 11,
        DropGoldOnReceiveDamage     = 12,
        MoreGoldOnDeath             = 13,
        NoHealing                   = 14,
        NoTraps                     = 15,
        ManyTraps                   = 16,
        ArcaneNightmare             = 17,
        MeleeOnly                   = 18,
        RangedOnly                  = 19,
        KatanasOnly                 = 20,
        AxesOnly                    = 21,
        ElementalBallsOnly          = 22,
        ElementalStaffsOnly         = 23,
        BowsOnly                    = 24,
        StunBombsOnly               = 25,
        BloatsOnly                  = 26,
        ScythesOnly                 = 27,
        LightningOrbsOnly           = 28,
        BoomerangsOnly              = 29,
        GrenadesOnly                = 30,
        PoisonNightmare             = 31,
        NoWaypoint                  = 32,
        SlowProjectiles             = 33,
        SmallRoom                   = 34,
        MediumRoom                  = 35,
        LargeRoom                   = 36,
        LovelyLoot                  = 37,
        RandomBodies                = 38,
        ExtraLargeRoom              = 39,
        GinormousRoom               = 40,
        HealthRegen                 = 41,
        BulletHell                  = 42,
        FlailsOnly                  = 43,
        Penniless                   = 44,
        Heartless                   = 45,
        Hearty                      = 46,
        FromTheGrave                = 47,
        Tilted                      = 48,
        Bouncy                      = 49,
    }



    /// <summary>
    /// Headless is 0, so an unset field reads as Headless, not Regular.
    /// </summary>
    public enum ScreenStyle : byte {
        Headless    =   0,
        Regular     =   1,
        Notched     =   2,
    }
    
    
    
    /// <summary>
    /// The four sequences take 1 to 4, and Null marks no sequence.
    /// </summary>
    public enum ScriptedSequenceID : ushort {
        Null                                    = 0,

        HomeRoomKittenSnatching                 = 1,
        HomeRoomIntro_v2                        = 2,
        RescueKittenAndReceiveBlessing          = 3,

        ActivatePedestalOffering                = 4,
    }
    
    

    /// <summary>
    /// None at 0 is the default, and the two tones take 1 and 2.
    /// </summary>
    public enum SentenceSound : byte {
        None        =   0,
        Happy       =   1,
        Evil        =   2,
    }
    
    
    

    /// <summary>
    /// The actions are grouped by thousands: app events 1 to 3, game setup 1000 to 1201, menus 2000
    /// to 2016 and gameplay 3000 to 3016. Integer division by 1000 recovers the group.
    /// </summary>
    public enum SessionActionID : ushort {
        Null                                            =   0,

        LaunchedApp                                     =   1,
        QuittedApp                                      =   2,
        SteamConnectionFailed                           =   3,
        
        

        /// <summary>
        /// Counting the singleplayer game as one player, a start is 999 + players. For example
        /// StartedCouchCoopGame_3Players = 999 + 3 = 1002, and StartedSingleplayerGame = 999 + 1 =
        /// 1000.
        /// </summary>
        StartedSingleplayerGame                         =1000,
        StartedCouchCoopGame_2Players                   =1001,
        StartedCouchCoopGame_3Players                   =1002,
        StartedCouchCoopGame_4Players                   =1003,
        
        /// <summary>
        /// Loads use the same rule 10 higher, 1009 + players. LoadedCouchCoopGame_4Players = 1009 +
        /// 4 = 1013, and adding 10 to any start member gives its load member.
        /// </summary>
        LoadedSingleplayerGame                          =1010,
        LoadedCouchCoopGame_2Players                    =1011,
        LoadedCouchCoopGame_3Players                    =1012,
        LoadedCouchCoopGame_4Players                    =1013,
        
        /// <summary>
        /// Online hosting, joining and chat take 1100 to 1103, between the local start/load members
        /// and the setup members at 1200.
        /// </summary>
        HostedOnlineCoopGame                            =1100,
        JoinedOnlineCoopGame                            =1101,
        OpenedChatInputTextbox                          =1102,
        SentChatMessage                                 =1103,
        
        DungeonSetup_SetCreatureBody                    =1200,
        DungeonSetup_StartingWeapon                     =1201,
        
        
        
        /// <summary>
        /// The menu actions run from 2000 to 2016 with no gaps.
        /// </summary>
        ClickedPlayButton                               =2000,
        ClosedCanvasMenu                                =2001,
        ClickedTab_New                                  =2002,
        ClickedTab_Load                                 =2003,
        ClickedTab_Join                                 =2004,
        ClickedTab_Host                                 =2005,
        OpenedInventory                                 =2006,
        ClickedTab_Weapons                              =2007,
        ClickedTab_Potions                              =2008,
        ClickedTab_Blessings                            =2009,
        ClickedTab_Attributes                           =2010,
        ClickedTab_Journal                              =2011,

        CanvasMenu_NavigatedBack                        =2012,
        OpenedMiniPauseMenu                             =2013,
        ClosedMiniPauseMenu                             =2014,
        ReturnedToTitleScreen                           =2015,
        DeletedSavedGameManually                        =2016,
        
        
        /// <summary>
        /// The gameplay actions run from 3000 to 3016 with no gaps. The three demon-statue reward
        /// selections sit together at 3011 to 3013.
        /// </summary>
        EnteredRoomNumber                               =3000,
        PickedUpGib                                     =3001,
        ThrewGib                                        =3002,
        RaisedShield                                    =3003,
        LoweredShield                                   =3004,
        AttackedWithWeapon                              =3005,
        PlayerBecameFallen                              =3006,
        AllPlayersDied                                  =3007,
        InteractedWithNPC                               =3008,
        OpenedTreasureChest                             =3009,
        OpenedDemonStatue                               =3010,
        SelectedDemonStatueReward_AttackPower           =3011,
        SelectedDemonStatueReward_MaxHealth             =3012,
        SelectedDemonStatueReward_Mystery               =3013,
        RescuedKitten                                   =3014,
        SlayedEnemy                                     =3015,
        SlayedKitten                                    =3016,
    }
    
    
    
    /// <summary>
    /// Regular is 0 and is what a field holds if it is never set.
    /// </summary>
    public enum ShakeAmount : byte {
        Regular                             = 0,
        StoneOfDiashan_ZoomedInWithCutscene = 1,
    }
    
    
    
    /// <summary>
    /// Regular at 0 is the default. RampUp is the only other mode.
    /// </summary>
    public enum ShakerMode : byte {
        Regular     = 0,
        RampUp      = 1,
    }
    
    
    
    /// <summary>
    /// Null at 0 is separate from Lowered at 1. A default field is Null, not Lowered.
    /// </summary>
    public enum ShieldState : byte {
        Null        =   0,
        Lowered     =   1,
        Raised      =   2,
    }
    
    
    
    /// <summary>
    /// The four active states are numbered 1 to 4 in the order listed. Null at 0 is outside that
    /// sequence.
    /// </summary>
    public enum SingleplayerRespawnState : byte {
        Null                            = 0,
        InitialPause                    = 1,
        ShowingYouHaveDied              = 2,
        MovingCameraToSpawnPosition     = 3,
        DoingRespawnAnimation           = 4,
    }
    
    
    
    /// <summary>
    /// The three skills take 1 to 3. Null means no skill.
    /// </summary>
    public enum SkillID : ushort {
        Null                =   0,
        Lifeleech           =   1,
        Swiftness           =   2,
        Knockback           =   3,
    }



    /// <summary>
    /// Default at 0 is what an unset field holds. ItemTier is the only alternative.
    /// </summary>
    public enum SkillPointGroupType : byte {
        Default     =   0,
        ItemTier    =   1,
    }



    /// <summary>
    /// Single at 0 is the default, and Double is 1.
    /// </summary>
    public enum SmoothStepType : byte {
        Single      =   0,
        Double      =   1,
    }
    
    
    
    /// <summary>
    /// FollowingCreature at 0 is the default, so a field that is never set reads as following.
    /// </summary>
    public enum SoulGroupState : byte {
        FollowingCreature		=	0,
        GoingToDemonStatue		=	1,
    }
    
    

    /// <summary>
    /// NoOverride at 0 is the default. The other two members name where the position comes from
    /// instead.
    /// </summary>
    public enum SpawnPositionMode : byte {
        NoOverride              = 0,
        UseSpawnPoint           = 1,
        CustomWorldPosition     = 2,
    }



    /// <summary>
    /// The five non-null states take 1 to 5 in the order listed. Null at 0 is the default.
    /// </summary>
    public enum SpeechBubbleState : byte {
        Null                   = 0,
        Appearing              = 1,
        PauseBetweenSentences  = 2,
        DisplayingText         = 3,
        Idle                   = 4,
        FadingOut              = 5,
    }
    
    
    
    /// <summary>
    /// The two active states are 1 and 2. Null at 0 is the default.
    /// </summary>
    public enum SpeechPlayerState : byte {
        Null                    = 0,
        DelayBetweenTracks      = 1,
        Playing                 = 2,
    }

    
    
    /// <summary>
    /// The hit colours are not contiguous. RedHit is 1, but BlueHit and PurpleHit are 4 and 5,
    /// after the fades at 2 and 3. A range test over 1 to 5 for hit modes would also take the
    /// fades.
    /// </summary>
    public enum SpriteFlasherMode : byte {
        Null     = 0,
        RedHit   = 1,
        FadeOut  = 2,
        FadeIn   = 3,
        BlueHit  = 4,
        PurpleHit = 5,
    }
    
    

    /// <summary>
    /// Default at 0 is what an unset field holds. The three named profiles follow at 1 to 3.
    /// </summary>
    public enum SquisherProfile : byte {
        Default         = 0,
        RegularCreature = 1,
        Hydra           = 2,
        Kitten          = 3,
    }
    
    

    /// <summary>
    /// The two moving states are 1 and 2, and Null at 0 means neither.
    /// </summary>
    public enum SquisherState : byte {
        Null            =   0,
        GoingToA        =   1,
        GoingToB        =   2,
    }



    /// <summary>
    /// Null at 0 keeps an unset value apart from both Unstable and Stable.
    /// </summary>
    public enum Stability : byte {
        Null        =   0,
        Unstable    =   1,
        Stable      =   2,
    }
    
    
    
    /// <summary>
    /// The amounts rise from ALittle 1 to ALot 3 in the order their names give, so numeric
    /// comparison ranks them. Null (0) falls below all three.
    /// </summary>
    public enum StatIncreaseAmount : byte {
        Null        =   0,
        ALittle     =   1,
        Average     =   2,
        ALot        =   3,
    }
    
    
    
    public enum StatusIndicatorID : byte {
        Null        =   0,
        Stunned     =   1,
    }
    
    
    
    /// <summary>
    /// There is no Null member. Small at 0 is what a field holds until it is set.
    /// </summary>
    public enum SteamAvatarSize : byte {
        Small               =   0,
        Medium              =   1,
        Large               =   2,
    }
    
    
    
    /// <summary>
    /// The Serializable attribute lets Unity store this pair in the inspector. The Header attribute
    /// draws a bold label above the languageID field there.
    /// </summary>
    [System.Serializable]
    public struct Struct_LanguageID_AudioClip {
        [UnityEngine.Header("Struct_LanguageID_AudioClip")]
        public LanguageID           languageID;
        /// <summary>
        /// The clip is an object reference and is null in a default instance.
        /// </summary>
        public UnityEngine.AudioClip     audioClip;
    }
    
    
    
    /// <summary>
    /// The struct pairs a tab group with a width for Unity to serialize. The width is a short, so
    /// it can hold values from −32768 to 32767.
    /// </summary>
    [System.Serializable]
    public struct TabGroupWidthOverride {
        public TabGroup     tabGroup;
        public short        tabWidth;
    }
    
    
    
    /// <summary>
    /// The numbers do not follow the name prefixes. Play_Host is 17, away from Play_New to
    /// Play_Join at 8 to 10, and Inventory_Blessings 26 and Inventory_Journal 28 sit away from the
    /// Inventory run at 1 to 7. Finding a tab's family therefore needs the member itself, not a
    /// numeric range.
    /// </summary>
    public enum TabID : byte {
        Null                                        = 0,
        Inventory_Weapons                           = 1,
        Inventory_Shields                           = 2,
        Inventory_Potions                           = 3,
        Inventory_Runes                             = 4,
        Inventory_OtherItems                        = 5,
        Inventory_CoreAttributes                    = 6,
        Inventory_Skills                            = 7,
        Play_New                                    = 8,
        Play_Load                                   = 9,
        Play_Join                                   = 10,
        Options_Language                            = 11,
        Options_Audio                               = 12,
        Options_Video                               = 13,
        Options_Input                               = 14,
        Options_Cosmetics                           = 15,
        Options_Advanced                            = 16,
        Play_Host                                   = 17,
        Notes_About                                 = 18,
        Notes_VersionNotes                          = 19,
        HighScores                                  = 20,
        Achievements                                = 21,
        Merchant_BuyFromMerchant                    = 22,
        Merchant_SellToMerchant                     = 23,
        Merchant_Buyback                            = 24,
        Notes_Credits                               = 25,
        Inventory_Blessings                         = 26,
        Leaderboards                                = 27,
        Inventory_Journal                           = 28,
    }
    
    
    
    /// <summary>
    /// The tags run from 1 to 26 with no gaps. Kitten01 to Kitten09 take 1 to 9, so each of those
    /// members' values equals the two digits in its name.
    /// </summary>
    public enum TagID : ushort {
        Null                                        =   0,
        Kitten01                                    =   1,
        Kitten02                                    =   2,
        Kitten03                                    =   3,
        Kitten04                                    =   4,
        Kitten05                                    =   5,
        Kitten06                                    =   6,
        Kitten07                                    =   7,
        Kitten08                                    =   8,
        Kitten09                                    =   9,
        Door_East_1                                 =  10,
        Door_East_2                                 =  11,
        HomeRoomMerchant                            =  12,
        Key                                         =  13,
        DoorCollider                                =  14,
        Cultist01                                   =  15,
        Cultist02                                   =  16,
        LadyTallowmere                              =  17,
        LockedAreaKitten                            =  18,
        SpikeTrapCollider                           =  19,
        DevDot                                      =  20,
        CutsceneCanvas                              =  21,
        FORCE_CURVED_IPHONE                         =  22,
        FORCE_ANDROID_DEVICE_MODEL                  =  23,
        FeedbackButton                              =  24,
        Projectile_Boomerang                        =  25,
        Kitten_DemoEnd                              =  26,
    }



    /// <summary>
    /// The weapon unlocks take blocks of ten from 1 to 103, and the other task kinds start at 1000,
    /// 2000 and so on up to 12000. For example value / 1000 gives 9 for every AcquireLoot member
    /// and 0 for every weapon unlock.
    /// </summary>
    public enum TaskID : ushort {
        Null                        	               =     0,
        
        UnlockWeapon_Bow                               =     1,
        UnlockWeapon_Bow_Poison                        =     2,
        UnlockWeapon_Bow_Arcane                        =     3,
        
        UnlockWeapon_Katana                            =    10,
        
        UnlockWeapon_Flail                             =    20,
        
        UnlockWeapon_Fireball                          =    30,
        UnlockWeapon_PoisonBall                        =    31,
        UnlockWeapon_ArcaneBall                        =    32,
        
        UnlockWeapon_FireStaff                         =    40,
        UnlockWeapon_PoisonStaff                       =    41,
        UnlockWeapon_ArcaneStaff                       =    42,
        
        UnlockWeapon_Grenades                          =    50,
        UnlockWeapon_Grenades_Lightning                =    51,
        UnlockWeapon_Grenades_Poison                   =    52,
        
        UnlockWeapon_Boomerang                         =    60,
        UnlockWeapon_Boomerang_Poison                  =    61,
        
        UnlockWeapon_LightningOrb                      =    70,
        
        UnlockWeapon_StunBomb                          =    80,
        
        UnlockWeapon_Scythe                            =    90,
        
        UnlockWeapon_Axe_Arcane                        =   100,
        UnlockWeapon_Axe_Fire                          =   101,
        UnlockWeapon_Axe_Lightning                     =   102,
        UnlockWeapon_Axe_Poison                        =   103,

        /// <summary>
        /// The character unlocks take 1000 to 1008 with no gaps.
        /// </summary>
        UnlockCharacter_Bandit                         =  1000,
        UnlockCharacter_BushidoGirl                    =  1001,
        UnlockCharacter_Ghoul                          =  1002,
        UnlockCharacter_Goatlord                       =  1003,
        UnlockCharacter_Outlander                      =  1004,
        UnlockCharacter_CrescentWarrior                =  1005,
        UnlockCharacter_RedMage                        =  1006,
        UnlockCharacter_Knight                         =  1007,
        UnlockCharacter_Leaper                         =  1008,

        /// <summary>
        /// For rooms 10 to 60 in steps of 10, a singleplayer member is 1999 + room / 10.
        /// ReachRoom40_Singleplayer = 1999 + 4 = 2003. The couch and online blocks use the same
        /// offsets from 3000 and 4000.
        /// </summary>
        ReachRoom10_Singleplayer                       =  2000,
        ReachRoom20_Singleplayer                       =  2001,
        ReachRoom30_Singleplayer                       =  2002,
        ReachRoom40_Singleplayer                       =  2003,
        ReachRoom50_Singleplayer                       =  2004,
        ReachRoom60_Singleplayer                       =  2005,
        
        ReachRoom10_CouchCoop                          =  3000,
        ReachRoom20_CouchCoop                          =  3001,
        ReachRoom30_CouchCoop                          =  3002,
        ReachRoom40_CouchCoop                          =  3003,
        ReachRoom50_CouchCoop                          =  3004,
        ReachRoom60_CouchCoop                          =  3005,

        ReachRoom10_OnlineCoop                         =  4000,
        ReachRoom20_OnlineCoop                         =  4001,
        ReachRoom30_OnlineCoop                         =  4002,
        ReachRoom40_OnlineCoop                         =  4003,
        ReachRoom50_OnlineCoop                         =  4004,
        ReachRoom60_OnlineCoop                         =  4005,

        /// <summary>
        /// After Catbeast at 5000, the characters follow the unlock order shifted by one. The
        /// ReachRoom60 member is the UnlockCharacter value + 4001, for example Knight 1007 + 4001 =
        /// 5008. Catbeast has no UnlockCharacter member.
        /// </summary>
        ReachRoom60_Catbeast                           =  5000,
        ReachRoom60_Bandit                             =  5001,
        ReachRoom60_BushidoGirl                        =  5002,
        ReachRoom60_Ghoul                              =  5003,
        ReachRoom60_Goatlord                           =  5004,
        ReachRoom60_Outlander                          =  5005,
        ReachRoom60_CrescentWarrior                    =  5006,
        ReachRoom60_RedMage                            =  5007,
        ReachRoom60_Knight                             =  5008,
        ReachRoom60_Leaper                             =  5009,

        /// <summary>
        /// The four Suicide tasks take 6000 to 6003.
        /// </summary>
        Suicide_Grenade                                =  6000,
        Suicide_Fireball                               =  6001,
        Suicide_StunBomb                               =  6002,
        Suicide_LightningOrb                           =  6003,

        /// <summary>
        /// GameOver_1000Deaths is 7000, and the three mode-specific 100-death tasks follow at 7001
        /// to 7003.
        /// </summary>
        GameOver_1000Deaths                            =  7000,
        GameOver_100Deaths_Singleplayer                =  7001,
        GameOver_100Deaths_CouchCoop                   =  7002,
        GameOver_100Deaths_OnlineCoop                  =  7003,
        
        GenericKill_Key                                =  8000,


        /// <summary>
        /// A weapon rarity task is 8996 + rarity, for rarities 4 to 7. For example
        /// AcquireLoot_Weapon_Rarity6 = 9002. The shield rarity tasks are 9000 + rarity.
        /// </summary>
        AcquireLoot_Weapon_Rarity4                     =  9000,
        AcquireLoot_Weapon_Rarity5                     =  9001,
        AcquireLoot_Weapon_Rarity6                     =  9002,
        AcquireLoot_Weapon_Rarity7                     =  9003,

        AcquireLoot_Shield_Rarity4                     =  9004,
        AcquireLoot_Shield_Rarity5                     =  9005,
        AcquireLoot_Shield_Rarity6                     =  9006,
        AcquireLoot_Shield_Rarity7                     =  9007,

        /// <summary>
        /// The tier tasks cover tiers 2 to 5. Weapon members are 9006 + tier and shield members
        /// 9010 + tier, for example AcquireLoot_Shield_ItemTier3 = 9013.
        /// </summary>
        AcquireLoot_Weapon_ItemTier2                   =  9008,
        AcquireLoot_Weapon_ItemTier3                   =  9009,
        AcquireLoot_Weapon_ItemTier4                   =  9010,
        AcquireLoot_Weapon_ItemTier5                   =  9011,

        AcquireLoot_Shield_ItemTier2                   =  9012,
        AcquireLoot_Shield_ItemTier3                   =  9013,
        AcquireLoot_Shield_ItemTier4                   =  9014,
        AcquireLoot_Shield_ItemTier5                   =  9015,

        /// <summary>
        /// The one-off tasks take 10000 to 10003. Their values exceed byte but fit ushort.
        /// </summary>
        OneOff_HealFromLadyT                           = 10000,
        OneOff_Rescue9Kittens                          = 10001,
        OneOff_Slay9KittensAndDefeatBoss               = 10002,
        OneOff_PrideAndAccomplishment                  = 10003,
        
        /// <summary>
        /// The revive tasks take 11000 to 11002. ShieldMastery at 12000 is the highest value in the
        /// enum.
        /// </summary>
        RevivePlayers_CouchCoop                        = 11000,
        RevivePlayers_Online                           = 11001,
        BeRevived_Online                               = 11002,
        
        ShieldMastery                                  = 12000,
    }
    
    
    
    /// <summary>
    /// Null at 0 is separate from NotYetCompleted at 1, so a default field reads as Null, not as an
    /// open task.
    /// </summary>
    public enum TaskStatus : byte {
        Null                = 0,
        NotYetCompleted     = 1,
        Completed           = 2,
    }
}
