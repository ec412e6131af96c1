/*
 * Holds the saved and networked state of one creature, player-owned or not, and pushes that state
 * onto a live Creature when one exists. State moves two ways: the NetDataReader constructor
 * rebuilds fields from a byte stream tagged with header bytes, and AddBytesToWriter writes them
 * back, each field preceded by its header and the stream closed by 255. Gameplay methods for souls
 * and levels, gold and purchases, damage, healing, debuffs, skills and inventory change these
 * fields. They touch the live creature, HUD, journal and network only when those exist. Many of
 * them end by queuing an alterant rebuild, and MaxHealth and AttackPower are read from the
 * alterant tracker that the rebuild refreshes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;
using InControl;

namespace Tallowmere2
{
    /// <summary>
    /// The class is also an IAlterantUser: its alterant tracker gets this struct back as the
    /// creature side and null as the trap side. Both constructors point the tracker's alterantUser
    /// at this instance before doing anything else.
    /// </summary>
    [Serializable]
    public class CreatureStruct : NetworkedTallowClass, IAlterantUser
    {
        /// <summary>
        /// Cap on distinct entries in the skills dictionary. LearnOrUpgradeSkill enforces it only
        /// for new skill IDs, so existing skills can still be upgraded at the cap. AddBytesToWriter
        /// writes the skill count as a single byte, and this cap keeps that count in range.
        /// </summary>
        const byte MaximumSkills = 30;

        /// <summary>
        /// Each serialized field is preceded by one of these header bytes, and the reader switches
        /// on them. A value must not be changed or reused once data has been written with it, or
        /// stored data would be read into the wrong field. The reader also gives 0 and 255 their
        /// own meaning, so neither can be used as a field header.
        /// </summary>
        const byte HeaderByte_CreaturePrefabID = 1;
        const byte HeaderByte_CreatureBodyID = 2;
        const byte HeaderByte_CharacterClassID = 3;
        const byte HeaderByte_SpawnVector = 4;
        const byte HeaderByte_Inventory = 5;
        const byte HeaderByte_CurrentBodyWorldPosition = 6;
        const byte HeaderByte_CurrentHealth = 7;
        const byte HeaderByte_GibsToSpawnOnDeath = 8;
        const byte HeaderByte_Velocity = 9;
        const byte HeaderByte_FacingWest = 10;
        const byte HeaderByte_Gold = 11;
        const byte HeaderByte_Souls = 12;
        const byte HeaderByte_Keys = 13;
        const byte HeaderByte_Level = 14;
        const byte HeaderByte_IsElite = 15;
        const byte HeaderByte_NetID = 16;
        const byte HeaderByte_ParentPlayerNetID = 17;
        const byte HeaderByte_KittensRescued = 18;
        const byte HeaderByte_AttackPowerFromLevelingUp = 19;
        const byte HeaderByte_HealthFromLevelingUp = 20;
        const byte HeaderByte_Deaths = 21;
        const byte HeaderByte_Name = 22;
        const byte HeaderByte_ParentDungeonRoomNetID = 23;
        const byte HeaderByte_Faction = 24;
        /// <summary>
        /// The reader does not parse this header. On meeting it, the reader stops at once and
        /// reports constructedOkay as false, and AddBytesToWriter never writes it.
        /// </summary>
        const byte HeaderByte_ItemGridStruct_WeaponWheel = 25;
        const byte HeaderByte_HealthRegenCooldownTimer = 26;
        const byte HeaderByte_MovementDirection = 27;
        const byte HeaderByte_TemporaryItem = 28;
        const byte HeaderByte_PinwheelDamageCooldownTimer = 29;
        const byte HeaderByte_SoulGroups = 30;
        const byte HeaderByte_Skills = 31;
        const byte HeaderByte_Debuffs = 32;
        const byte HeaderByte_Tag = 33;
        const byte HeaderByte_EliteChestNetID = 34;
        const byte HeaderByte_HealthPotionTicker = 35;
        const byte HeaderByte_TotalEnemiesSlain = 36;
        const byte HeaderByte_Rewards = 37;
        const byte HeaderByte_BloatStuff = 38;
        const byte HeaderByte_ElementalSpinnerTrapCooldownTimer = 39;
        const byte HeaderByte_TreasuresDroppedFromFullPockets = 40;
        const byte HeaderByte_PendingRewardSets = 41;
        const byte HeaderByte_IsBoss = 42;
        const byte HeaderByte_ConversationID = 43;
        const byte HeaderByte_RigidbodyRotation = 44;
        const byte HeaderByte_RigidbodyAngularVelocity = 45;
        const byte HeaderByte_CreatureAIState = 46;
        const byte HeaderByte_KittenStyle = 47;
        const byte HeaderByte_BlessingIDToGrant = 48;
        const byte HeaderByte_CreatureAIOverride = 49;
        const byte HeaderByte_IsGuardingKitten = 50;
        const byte HeaderByte_SeedFactory_Rewards = 51;
        const byte HeaderByte_Journal = 52;
        const byte HeaderByte_RoomObjectNetIDToWarpToUponLoad = 53;
        const byte HeaderByte_ThroatMode = 54;
        const byte HeaderByte_CreatureSpawnType = 55;

        #region ==================================================================================================================================================
        // # Creature Struct
        #endregion - - - - - - - - - - - - - - - - - - - -

        [SerializeField] AlterantTracker alterantTracker = new AlterantTracker();

        #region --------------------
        // ## AlterantUser Implementation
        #endregion - - - - - - - - - - - - - - - - - - - -

        public CreatureStruct ThisCreatureStruct { get { return this; } }
        /// <summary>
        /// Always null, because this alterant user is a creature; ThisCreatureStruct returns this
        /// instance instead.
        /// </summary>
        public TrapStruct ThisTrapStruct { get { return null; } }
        public AlterantTracker AlterantTracker { get { return alterantTracker; } }

        /// <summary>
        /// The rebuild runs through the live creature's rebuilder. With no creature spawned the
        /// request is dropped, so stat changes made on a struct with no body get no rebuild from
        /// this call.
        /// </summary>
        public void QueueAlterantsForRebuilding(AlterantRebuildFilter newFilter)
        {
            if (creature) { creature.alterantRebuilder.QueueForRebuilding(newFilter); }
        }

        #region --------------------
        // ## Serialized Runtime Fields
        #endregion - - - - - - - - - - - - - - - - - - - -

        [Header("Creature Struct")]
        public GameStruct gameStruct;
        public CreaturePrefab creaturePrefab;
        public CreatureBody creatureBodyPrefab;
        public CharacterClass characterClass;
        public Timer healthRegenCooldownTimer = new Timer();
        /// <summary>
        /// Always written by AddBytesToWriter and read back under HeaderByte_SpawnVector; this file
        /// does not otherwise use it.
        /// </summary>
        public Vector2 spawnVector;
        public Vector2 velocity;
        /// <summary>
        /// ApplyValuesToCreature turns this flag into a facing direction by making the body face a
        /// point one unit west or east of itself.
        /// </summary>
        public bool facingWest;
        public Faction faction;
        Vector2 _currentBodyWorldPosition; // Prevent accidental overwrite with readonly property
        public Direction movementDirection;
        public KittenStyle kittenStyle;

        /// <summary>
        /// Rewards received so far. ReceiveReward and the reader append to this list, and
        /// CreateRewardSet hands it to every new RewardSet.
        /// </summary>
        [SerializeField]
        List<Reward> rewards = new List<Reward>();
        public SeedFactory seedFactory_rewards; // Used to generate pending rewards

        [Header("GibIDs to spawn on death")]
        public List<GibID> gibIDsToSpawnOnDeath;

        /// <summary>
        /// Backing field for the currentHealth property. IsAlive treats zero as dead, so any write
        /// of zero ends the creature's life as far as this class is concerned.
        /// </summary>
        [Header("Numbers and Bools")]
        [SerializeField]
        uint _currentHealth;
        public uint gold;
        public uint souls;
        public uint keys;
        [Header("Damage Grace Period")]
        public Timer damageGracePeriodTimer = new Timer();
        public uint kittensRescued;
        public ushort level;
        public bool isElite;
        public bool isBoss;
        public ushort deaths;
        /// <summary>
        /// Optional name override read by the Name property; when empty, Name falls back to the
        /// player's name or the prefab name. Both writer and reader limit it to 16 characters.
        /// </summary>
        [SerializeField] string name;
        public byte treasuresDroppedFromFullPockets;

        /// <summary>
        /// Count of unspent level-ups. LevelUp raises it with a cap at 255 and ConsumeSoulGroup
        /// lowers it. The creature's visual soul group object is created when it leaves zero and
        /// returned to its pool when it reaches zero again.
        /// </summary>
        [Header("Leveling Up")]
        [SerializeField] byte soulGroups;

        /// <summary>
        /// NetID values of creatures that have already landed a deathstrike on this one, filled by
        /// CanBeAffectedByDeathstrike. It is not serialized, so a struct rebuilt from bytes starts
        /// with it empty.
        /// </summary>
        [Header("Creature Deathstrike HashSet")]
        HashSet<ushort> hashSet_creatureNetIDDeathstrikes = new HashSet<ushort>();

        /// <summary>
        /// Stays null until CreateRewardSet or the reader creates it; both they and the writer
        /// allow for null.
        /// </summary>
        [Header("Reward Sets")]
        public List<RewardSet> pendingRewardSets;

        /// <summary>
        /// Written and read together with bloatTimer under one header, and only when the state is
        /// not Null.
        /// </summary>
        [Header("Bloat")]
        public BloatState bloatState;
        public Timer bloatTimer = new Timer();

        [Header("Inventory")]
        public InventoryStruct inventoryStruct = new InventoryStruct();

        [Header("Conversation ID")]
        public ConversationID conversationID;

        [Header("Rigidbody Zaerie Values")]
        public float rigidbodyRotation;
        public float rigidbodyAngularVelocity;
        public CreatureAIState creatureAIState;

        [Header("Elite is nearby?")]
        public bool eliteIsNearby;

        [Header("Blessing ID To Grant")]
        public BlessingID blessingIDToGrant;

        [Header("Creature AI Override")]
        public CreatureAIOverride aiOverride;

        [Header("Is Guarding Kitten")]
        public bool isGuardingKitten;

        /// <summary>
        /// Active debuffs keyed by ID, so a creature holds at most one debuff of each kind. New
        /// debuffs go through a pending queue on the body before __ApplyDebuff adds them here.
        /// Removals go through QueueDebuffForRemoval and then RemoveDebuff.
        /// </summary>
        public Dictionary<DebuffID, Debuff> debuffs = new Dictionary<DebuffID, Debuff>();
        /// <summary>
        /// Learned skills keyed by ID; LearnOrUpgradeSkill holds new entries to MaximumSkills.
        /// </summary>
        public Dictionary<SkillID, Skill> skills = new Dictionary<SkillID, Skill>();

        [Header("Health Potion Ticker")]
        public HealthPotionTicker healthPotionTicker = new HealthPotionTicker();
        public Timer pinwheelDamageCooldownTimer = new Timer();

        public Timer elementalSpinnerTrapCooldownTimer = new Timer();

        [Header("Last Hit Info")]
        public LastHitInfo localLastHitInfo;

        /// <summary>
        /// Null until it is first read through the Journal property or loaded from bytes.
        /// HasJournal tests this field without creating a journal.
        /// </summary>
        [Header("Journal")]
        Journal journal;

        [Header("Throat Mode")]
        public ThroatMode throatMode;

        [Header("Creature Spawn Type")]
        public CreatureSpawnType spawnType;

        public float movementSpeedOverride = -1f;

        /// <summary>
        /// Room object the creature is placed at on load; zero means none.
        /// SetCurrentBodyWorldPosition can clear it, and the writer skips it while it is zero.
        /// </summary>
        NetID _roomObjectNetIDToWarpToUponLoad;

        public TagID tagID;

        /// <summary>
        /// Live scene creature for this struct, or null when none is spawned. Nearly every visual,
        /// HUD, sound and physics step in this class checks it before use.
        /// </summary>
        [Header("ASSIGNED @ RUNTIME")]
        public Creature creature;
        /// <summary>
        /// Zero means the creature is not yet in a room; the writer skips the field in that case.
        /// </summary>
        public NetID parentDungeonRoomNetID;
        /// <summary>
        /// A non-zero value makes the creature player-owned for BelongsToAPlayer, IsEnemyOrMinion
        /// and ParentPlayerStruct. It also decides whether AcquireOrEquipInventoryItemStruct
        /// accepts reserved items.
        /// </summary>
        public NetID parentPlayerNetID;
        public TemporaryItem currentTemporaryItemPrefab;
        public NetID eliteChestNetID;

        #region --------------------
        // ## Shopping
        #endregion - - - - - - - - - - - - - - - - - - - -

        public bool IsMerchant { get { return creatureBodyPrefab.id == CreatureBodyID.Merchant; } }

        #region --------------------
        // ## Souls + Level
        #endregion - - - - - - - - - - - - - - - - - - - -

        public void IncreaseSouls(uint amount, GameStruct gameStruct, out RewardSet rewardSet)
        {
            // Souls are added first so that any amount past the threshold carries over through the
            // level loop below.
            souls += amount;
            // HasJournal is tested before Journal is touched, because reading Journal would create
            // an empty journal.
            if (HasJournal)
            {
                ushort roomNumber = gameStruct.CurrentDungeonRoomStruct.RoomNumber;
                Journal.RecordEvent_CollectedSoul(roomNumber, amount);
            }

            // rewardSet stays null if no level is gained. When one call crosses several levels,
            // only the last LevelUp's set comes back through rewardSet, though each offline
            // level-up still adds its own set to pendingRewardSets.
            rewardSet = null;
            uint maxSouls = MaxSouls;
            // Example: at level 1 with 8 souls, gaining 15 gives 23. That is at least 10, so it
            // drops to 13 and the creature reaches level 2. The new threshold is 15 and 13 is
            // below it, so the loop stops. MaxSouls is at least 10 here, so each pass lowers souls
            // and the loop ends. It is re-read after each LevelUp because it depends on level.
            while (souls >= maxSouls)
            {
                souls -= maxSouls;
                LevelUp(gameStruct, out rewardSet);
                maxSouls = MaxSouls;
            }

            if (creature)
            {
                Player player = creature.player;
                if (player)
                {
                    player.hud.SetSouls(creature, true);
                }

                StringBuilder sb = new StringBuilder();
                game.CurrentLanguage.AppendSoulsFloatingTextToStringBuilder(sb, amount);

                // In couch co-op, with more than one human player, the floating text uses the
                // player's own profile so players can tell whose souls these are. Otherwise the
                // shared soul-received profile is used.
                FloatingTextProfile profile = (player && game.TotalHumanPlayers > 1) ? player.CouchCoopProfile.floatingTextProfile : db.floatingTextProfile_soulReceived;

                game.floatingTextFactory.CreateFloatingText(creature.body.exclamationPoint.position, profile, sb.ToString());
            }
        }

        /// <summary>
        /// Souls needed for the next level: level times five plus five, capped at 60. Level 1 needs
        /// 10, level 10 needs 55, and from level 11 on every level needs 60. The arithmetic is done
        /// in int, so the ushort level cannot wrap before the cap applies.
        /// </summary>
        public uint MaxSouls
        {
            get
            {
                int maxSouls = (level * 5) + 5;
                if (maxSouls > 60) { maxSouls = 60; }
                return (uint)maxSouls;
            }
        }

        /// <summary>
        /// Raises level by one, gives a soul group, fully heals, and updates the HUD and effects
        /// when a live player creature exists. For player-owned creatures it tells the game struct
        /// and queues an alterant rebuild; offline, it also creates a pending reward set returned
        /// through rewardSet. Online, rewardSet always comes back null.
        /// </summary>
        public void LevelUp(GameStruct gameStruct, out RewardSet rewardSet)
        {
            level++;

            rewardSet = null;
            if (creature)
            {
                Player player = creature.player;
                if (player)
                {
                    StringBuilder notificationTextSb = new StringBuilder();

                    // With several human players the message names the player who levelled. A lone
                    // player gets the second-person wording. Both put the new level into the
                    // [number] placeholder.
                    if(game.TotalHumanPlayers > 1)                    
                    {
                        notificationTextSb.Add(GetString("LevelUp_PlayerXReachedLevelX")).Replace("[number]", level).Replace("[name]", creature.player.playerStruct.Name);
                    }
                    else
                    {
                        notificationTextSb.Add(GetString("LevelUp_YouHaveReachedLevelX")).Replace("[number]", level);
                    }

                    NotificationSystem notificationSystem = game.notificationSystem;
                    NotificationSystem.CreateNotification(notificationSystem.icon_attributeCross, GetString("COMMON_LevelUp"), notificationTextSb.ToString(), notificationSystem.colorProfile_default, 5f);
                }

                // The soul group object is created only when going from zero unspent groups to
                // one. If groups are already pending, it should already exist.
                if(soulGroups <= 0)
                {
                    creature.InstantiateSoulGroup();
                }
            }

            const byte maxSoulGroups = 255;
            // Groups stop counting at 255 because the field is a byte and the writer stores it as
            // one; level-ups past that still happen but add no group.
            if(soulGroups < maxSoulGroups) { soulGroups++; }

            // Whether health was missing is read before the heal. That way OnGainedFullHealth
            // fires only when the heal actually changed something. The heal uses MaxHealth as the
            // tracker holds it now, since the alterant rebuild for the new level is only queued
            // further down.
            bool missingHealthOnPreviousLevel = IsMissingHealth;
            currentHealth = MaxHealth;
            if (missingHealthOnPreviousLevel) { alterantTracker.OnGainedFullHealth(); }

            // Only player-owned creatures get the level-up HUD, effects, game-struct callback,
            // alterant rebuild and reward set; enemies simply gain the level, soul group and full
            // heal.
            if (BelongsToAPlayer)
            {
                if (creature)
                {
                    Player player = creature.player;
                    if (player)
                    {
                        HUD hud = player.hud;
                        hud.AnimateFullHealOverlay();
                        player.AddVibration_LevelUp();
                        game.overlay_levelUp.soundEffect_levelUp.PlaySoundEffect();
                        player.levelUpCreatureLines.BeginFollowing(creature.body.centerPoint);

                        hud.SetLevel(creature);
                        hud.SetHealth(creature, false);
                        hud.SetAttackPower(creature);
                        hud.SetSouls(creature, true);
                    }
                    else
                    {
                        // A player creature with no local Player here belongs to someone else. Its
                        // health goes to the mini player panel through the HUD property, and a
                        // one-off level-up lines effect is spawned and destroyed when it finishes.
                        HUD?.SetHealth(creature, false);

                        LevelUpCreatureLines levelUpCreatureLines = UnityEngine.Object.Instantiate(db.playerPrefab.levelUpCreatureLines);
                        levelUpCreatureLines.destroyOnFinish = true;
                        levelUpCreatureLines.BeginFollowing(creature.body.centerPoint);
                    }

                    game.MakeGibsFly(creature.body.centerPoint.position, db.creatureLevelUpRadius);
                }

                gameStruct.OnPlayerCreatureLeveledUp(this);

                QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);

                // Reward sets are created here only in offline play, so online callers always get
                // a null rewardSet from this method.
                if (device.IsOffline)
                {
                    rewardSet = CreateRewardSet(gameStruct);
                }
            }
        }

        /// <summary>
        /// Adds a new RewardSet to pendingRewardSets and returns it, creating the list on first
        /// use. The set is built from the current level, this creature's reward seed factory, the
        /// better of personal and party luck, and the rewards list.
        /// </summary>
        RewardSet CreateRewardSet(GameStruct gameStruct)
        {
            if (pendingRewardSets == null) { pendingRewardSets = new List<RewardSet>(); }

            RewardSet newRewardSet = new RewardSet(level, seedFactory_rewards, GetBestLuck_EitherPersonalOrParty(gameStruct.AverageLuckForParty), rewards);
            pendingRewardSets.Add(newRewardSet);

            return newRewardSet;
        }

        /// <summary>
        /// Returns the higher of personal and party luck. Personal 4 with party 6 gives 6, and
        /// personal 9 with party 6 gives 9; equal values return the party value, which is the same
        /// number.
        /// </summary>
        public byte GetBestLuck_EitherPersonalOrParty(byte partyLuck)
        {
            byte personalLuck = alterantTracker.coreAttribute_luck.amount;
            if (personalLuck <= partyLuck)  { return partyLuck; }
            else                            { return personalLuck; }
        }

        /// <summary>
        /// Gives a new player creature its class's starting weapon and shield at tier 1, rarity 1
        /// and level 1, plus a weak vessel. Each item gets a new Master NetID and is inserted into
        /// the given NetIDDatabase before acquisition. It then points the creature at the room's
        /// spawn point, sets the parent room, and finally equips the weapon and shield.
        /// </summary>
        public void InsertAndAcquireStartingItemsForPlayer(NetID roomStructNetID, SeedFactory seedFactory_inventoryItemNames, NetIDDatabase iddb)
        {
            // Weapon
            Weapon startingWeapon = characterClass.startingWeapon;
            Element startingWeaponElement = characterClass.startingWeaponElement;
            // The same rarity combo is used for the shield's name roll and its stats, and
            // startingWeaponLevel also serves as the shield's level.
            RarityTierComboID startingWeaponRarityTierComboID = RarityTierComboID.Tier1_Rarity1;
            ushort startingWeaponLevel = 1;

            WeaponStruct weaponStruct = startingWeapon.NewWeaponStruct(startingWeapon.profile.GetRandomNameIndex(startingWeaponElement, startingWeaponRarityTierComboID, seedFactory_inventoryItemNames), db.rarityTierCombos[startingWeaponRarityTierComboID], startingWeaponElement, startingWeaponLevel);
            weaponStruct.AssignNewNetID(iddb, NetIDType.Master);
            iddb.InsertInventoryItemStruct(weaponStruct);
            // The weapon's parent inventory is set here by hand. The same happens for the shield
            // below, and AcquireOrEquipInventoryItemStruct sets it again when each item joins the
            // inventory.
            weaponStruct.parentInventoryNetID = this.netID;

            // Shield
            Shield startingShield = characterClass.startingShield;
            ShieldStruct shieldStruct = new ShieldStruct(startingShield.itemID, startingShield.profile.GetRandomNameIndex(null, startingWeaponRarityTierComboID, seedFactory_inventoryItemNames), db.rarityTierCombos[startingWeaponRarityTierComboID], startingWeaponLevel);
            shieldStruct.AssignNewNetID(iddb, NetIDType.Master);
            iddb.InsertInventoryItemStruct(shieldStruct);
            shieldStruct.parentInventoryNetID = this.netID;

	        // Vessel
	        SimpleItemStruct vesselStruct = new SimpleItemStruct(new VesselStruct(VesselIntensity.Weak, VesselExtensionID.Null, seedFactory_inventoryItemNames));
	        vesselStruct.AssignNewNetID(iddb, NetIDType.Master);
	        iddb.InsertInventoryItemStruct(vesselStruct);
	        bool equip = false;
	        bool transferringFromOtherCreature = false;
	        // The vessel is acquired without being equipped; AcquireOrEquipInventoryItemStruct
	        // logs an error for simple items when asked to equip them.
	        AcquireOrEquipInventoryItemStruct(vesselStruct, equip, transferringFromOtherCreature);
	        // Quantity is set after acquisition. Acquisition gives a zero-quantity simple item a
	        // quantity of 1, so setting it first would not stick the same way.
	        vesselStruct.Quantity = 3;

            DungeonRoomObjectStruct spawnPointStruct = iddb.GetSpawnPointStructForRoom(roomStructNetID);
            // Setting RoomObjectNetIDToWarpToUponLoad makes the creature load at the room's spawn
            // point; a later SetCurrentBodyWorldPosition with nullifySpawnPoint true would clear
            // it again.
            this.RoomObjectNetIDToWarpToUponLoad = spawnPointStruct.netID;
            this.parentDungeonRoomNetID = roomStructNetID;

            // Passing equip true makes the weapon the main item and the shield the current shield;
            // each call also queues an alterant rebuild.
            AcquireOrEquipInventoryItemStruct(weaponStruct, true, false);
            AcquireOrEquipInventoryItemStruct(shieldStruct, true, false);
        }

        /// <summary>
        /// Finds what an offered item should be compared with. A shield is compared with the
        /// currently equipped shield. A weapon is compared with the inventory's best weapon of the
        /// same itemID, with the offered item's own netID passed along. Any other item type gets
        /// null.
        /// </summary>
        public InventoryItemStruct GetBestEquippedItemStructForComparisonAgainst(InventoryItemStruct otherItemStruct)
        {
            if (otherItemStruct is ShieldStruct)    { return CurrentShieldStruct; }
            if (otherItemStruct is WeaponStruct)    { return inventoryStruct.GetBestWeaponStruct(otherItemStruct.itemID, parentNetIDDatabase, otherItemStruct.netID); }
            return null;
        }

        /// <summary>
        /// Gold always changes. The HUD and the "+amount" floating text appear only for a creature
        /// controlled by a local Player.
        /// </summary>
        public void IncreaseGold(uint amount)
        {
            gold += amount;

            if (creature)
            {
                Player player = creature.player;
                if (player) 
                { 
                    player.hud.SetGold(creature, true); 
                    game.floatingTextFactory.CreateFloatingText(creature.body.exclamationPoint.position, db.floatingTextProfile_goldCollected, New.StringBuilder("+").Add(amount).ToString());
                }
            }
        }

        /// <summary>
        /// Checks whether a purchase is allowed: the item must belong to a merchant creature, and
        /// this creature's gold must cover the buying price. That price comes from GetGoldValue
        /// using this creature's merchant discount and the buyback flag.
        /// </summary>
        public bool PlayerCanPurchase(InventoryItemStruct itemStruct, bool isForBuyback)
        {
            if (itemStruct.ParentCreatureStruct == null || !itemStruct.ParentCreatureStruct.IsMerchant) { return false; }
            return (gold >= itemStruct.GetGoldValue(InventoryActionIntention.Buying, isForBuyback, MerchantDiscount));
        }

        public byte MerchantDiscount { get { return this.AlterantTracker.coreAttribute_merchantDiscount.discount; } }

        /// <summary>
        /// With forcePurchaseIfOnline true, the gold check is skipped and the purchase goes
        /// through. On refusal, the purchase-error sound plays and a system chat row is posted, and
        /// false is returned.
        /// </summary>
        public bool PurchaseItemIfPossible(InventoryItemStruct itemStruct, uint goldValue, bool forcePurchaseIfOnline)
        {
            if (gold >= goldValue || forcePurchaseIfOnline)
            {
                PurchaseItem(itemStruct, goldValue);
                return true;
            }

            canvasMenu.purchaseErrorSoundProfile.PlaySoundEffect();

            ChatPanelMessageStruct chatPanelMessageStruct = new ChatPanelMessageStruct(ChatPanelMessageType.System, NetID.zero, GetString("Merchant_InsufficientGold"));
            game.chatPanel.CreateRow(chatPanelMessageStruct);

            return false;
        }

        /// <summary>
        /// Takes gold, updates the gold display and sounds for a local player, and removes the item
        /// from the merchant when it should leave their stock. It then hands the item to this
        /// creature and refreshes the merchant menu categories. The notification and the canvas
        /// menu callback come last.
        /// </summary>
        void PurchaseItem(InventoryItemStruct itemStruct, uint goldValue)
        {
            // Check itemStruct
            if (itemStruct == null) { Debug.LogWarning("WARNING: CreatureStruct.PurchaseItem: itemStruct is null."); return; }

            // Change your gold
            uint goldBeforePurchase = this.gold;
            // goldValue is subtracted as given. Any check that gold covers it is left to the
            // caller, such as PurchaseItemIfPossible.
            this.gold -= goldValue;
            uint goldAfterPurchase = this.gold;

            // Buying UI stuff
            Player player = null;
            if (creature)
            {
                player = creature.player;
                if (player)
                {
                    HUD hud = player.hud;
                    if(hud)
                    {
                        hud.SetGold(creature, true);

                        if (itemStruct.IsPotion)
                        {
                            db.potionSound_purchase.PlaySoundEffect();
                        }

                        if (canvasMenu.yourGold_container.activeInHierarchy)
                        {
                            // The before and after values let the menu's gold counter animate from
                            // the old amount to the new one, for example 120 down to 45.
                            canvasMenu.yourGold_textLerper.LerpText((int)goldBeforePurchase, (int)goldAfterPurchase);
                        }
                    }
                }
            }

            // Remove from merchant inventory if needed
            if (itemStruct.parentInventoryNetID.ushortValue > 0 && itemStruct.ShouldBeRemovedFromMerchantInventoryAfterBeingSoldToPlayer)
            {
                // The item is removed from the merchant with destroyItem false, so the item struct
                // survives and can be acquired by the buyer below.
                CreatureStruct merchantStruct = itemStruct.ParentCreatureStruct;
                if (merchantStruct == null) { Debug.LogWarning("WARNING: CreatureStruct.PurchaseItem: merchantStruct is null"); }
                else
                {
                    bool destroyItem = false;
                    bool isForBuyback = false;
                    merchantStruct.inventoryStruct.RemoveItemNetID(itemStruct.netID, merchantStruct, destroyItem, isForBuyback);
                }
            }

            // Equip/Acquire the item struct
            bool equip = itemStruct.IsEquippable;
            // transferringFromOtherCreature is true, so a potion bought here is copied into this
            // inventory rather than moved, as AcquireOrEquipInventoryItemStruct does for potions.
            // Only equippable items are equipped.
            AcquireOrEquipInventoryItemStruct(itemStruct, equip, true);
            // Cleared after acquisition so the bought item no longer counts as a buyback item.
            // RemoveAllItemStructsFromInventoryAndNetIDDatabase uses that field to tell buyback
            // items apart.
            itemStruct.previousOwnerCreatureNetIDForBuyback = NetID.zero;

            // UI
            if (player)
            {
                Category currentCategory = canvasMenu.CurrentCategory;

                // Buying marks the sell list dirty, since the player's own inventory changed.
                // Selling marks the buyback list dirty, and also the buy list when more than one
                // player struct exists.
                if (currentCategory == game.category_merchant_buyFromMerchant || currentCategory == game.category_merchant_buybackFromMerchant)
                {
                    // Quick fix
                    game.category_merchant_sellToMerchant.isDirty = true;
                }
                else if (currentCategory == game.category_merchant_sellToMerchant)
                {
                    if (game.currentGameStruct.netIDDatabase.playerStructs.Count > 1)
                    {
                        game.category_merchant_buyFromMerchant.isDirty = true;
                    }
                    game.category_merchant_buybackFromMerchant.isDirty = true;
                }

                NotificationSystem notificationSystem = game.notificationSystem;
                NotificationSystem.CreateNotification(itemStruct.NotificationSprite, GetString("Merchant_ItemPurchased"), itemStruct.Name, notificationSystem.colorProfile_green, 5f);
            }

            // Runs whenever a live creature exists, including ones with no local Player.
            if(creature) { canvasMenu.OnCreaturePurchasedSomething(creature, itemStruct); }
        }

        /// <summary>
        /// Spends one unspent level-up if there is any, and does nothing at zero. The live creature
        /// gets 30 soul sparkles on request. When the last group is spent, the visual soul group
        /// object returns to its pool.
        /// </summary>
        public void ConsumeSoulGroup(bool emitSoulCreatureBodyParticles)
        {
            if(soulGroups > 0)
            {
                soulGroups--;

                if(creature)
                {
                    if(emitSoulCreatureBodyParticles) { creature.EmitSoulSparkles(30); }

                    if (soulGroups <= 0)
                    {
                        if (creature.soulGroup)
                        {
                            creature.soulGroup.ReturnSoulGroupToPool();
                        }
                    }
                }
            }
        }

        #region --------------------
        // ## Initialization & Export Construction
        #endregion - - - - - - - - - - - - - - - - - - - -

        public CreatureStruct(GameStruct newGameStruct, CreaturePrefab newCreaturePrefab, CreatureBody newCreatureBodyPrefab, CharacterClass newCharacterClass, Vector2 newSpawnVector, Vector2 newCurrentBodyWorldPosition, uint newCurrentHealth, List<GibID> newGibIDsToSpawnOnDeath, Vector2 newVelocity, bool newFacingWest, uint newGold, uint newSouls, uint newKeys, ushort newLevel, bool newIsElite, NetID newNetID, uint newKittensRescued, Faction newFaction, bool newIsBoss, CreatureSpawnType newSpawnType)
        {
            // Builds a struct from explicit values. It sets the position without clearing the warp
            // target, and copies the gib list into a new list so the caller's list is not shared.
            // A null or empty gib list leaves gibIDsToSpawnOnDeath null.
            gameStruct = newGameStruct;
            // The alterant tracker needs its user set before anything can query or rebuild
            // alterants through it.
            alterantTracker.alterantUser = this;
            creaturePrefab = newCreaturePrefab;
            creatureBodyPrefab = newCreatureBodyPrefab;
            characterClass = newCharacterClass;
            spawnVector = newSpawnVector;
            bool nullifySpawnPoint = false;
            SetCurrentBodyWorldPosition(newCurrentBodyWorldPosition, nullifySpawnPoint);
            currentHealth = newCurrentHealth;
            velocity = newVelocity;
            facingWest = newFacingWest;
            gold = newGold;
            souls = newSouls;
            keys = newKeys;
            level = newLevel;
            isElite = newIsElite;
            netID = newNetID;
            kittensRescued = newKittensRescued;
            faction = newFaction;
            isBoss = newIsBoss;
            spawnType = newSpawnType;

            if (newGibIDsToSpawnOnDeath != null && newGibIDsToSpawnOnDeath.Count > 0)
            {
                gibIDsToSpawnOnDeath = new List<GibID>();
                for (int i = 0; i < newGibIDsToSpawnOnDeath.Count; i++)
                {
                    GibID gibID = newGibIDsToSpawnOnDeath[i];
                    gibIDsToSpawnOnDeath.Add(gibID);
                }
            }
        }

        /// <summary>
        /// Pushes stored state onto a spawned creature: position, velocity, facing, Rigidbody2D
        /// rotation and angular velocity, elite visuals and health regen. It also places the soul
        /// group, applies the tag, moves any wisp and applies the throat mode. The creature passed
        /// in is used here, not the creature field, and its body must exist.
        /// </summary>
        public void ApplyValuesToCreature(Creature creature)
        {
            // Apply creature body values
            CreatureBody body = creature.body;
            body.transform.position = CurrentBodyWorldPosition;

            // Apply other stuff to the creature
            {
                Rigidbody2D rb = body.thisRigidbody;

                rb.velocity = velocity;

                // FacePositionXImmediately is given a point one unit to the west or east, so a
                // body at x 10 facing west faces x 9.
                float xScale = facingWest ? -1 : 1;
                body.FacePositionXImmediately(CurrentBodyWorldPosition.x + xScale);

                rb.rotation = rigidbodyRotation;
                rb.angularVelocity = rigidbodyAngularVelocity;
            }

            creature.SetEliteStuff();
            creature.healthRegenTicker.EnableHealthRegenTickerIfNeeded();

            // With unspent groups, an existing soul group object is snapped to the body's soul
            // group point, or a new one is created if none exists yet.
            if (soulGroups > 0)
            {
                SoulGroup soulGroup = creature.soulGroup;
                if (soulGroup)
                {
                    soulGroup.transform.position = body.soulGroupPoint.position;
                }
                else
                {
                    creature.InstantiateSoulGroup();
                }
            }

            // The tag ID is mapped to a tag string through the database table; Null keeps the
            // prefab's own tag.
            if(tagID != TagID.Null)
            {
                creature.gameObject.tag = db.tags[tagID];
            }

            // An active wisp is moved to the body's center and given a new target, so it starts
            // from the creature's restored position.
            WispBehaviour wispBehaviour = creature.currentWispBehaviour;
            if(wispBehaviour)
            {
                wispBehaviour.transform.position = body.centerPoint.position;
                wispBehaviour.SetNewTargetPosition();
            }

            if (throatMode != ThroatMode.None)
            {
                body.throat.ApplyMode(throatMode);
            }
        }

        /// <summary>
        /// Rebuilds a struct from bytes. Each field starts with its header byte, and the loop reads
        /// headers until 255 or the end of data. Fields that are absent keep their default values.
        /// constructedOkay is true at 255 or at the end of data, and false only when the weapon
        /// wheel header appears.
        /// </summary>
        public CreatureStruct(NetDataReader reader, GameStruct newGameStruct, out bool constructedOkay)
        {
            // Assign values that don't come from here.
            gameStruct = newGameStruct;
            // Set before reading so the journal and other parts built from the reader can reach a
            // fully linked alterant tracker.
            alterantTracker.alterantUser = this;

            // - - - - - - - - - - - - - - - - - - - - - - - - - - - - 
            // Get our game database for loading prefabs from IDs

            Database database = Database.GetDatabase();

            // - - - - - - - - - - - - - - - - - - - - - - - - - - - -

            while (reader.AvailableBytes > 0)
            {
                // The reader has no length for each field. Each case must read exactly what the
                // writer put after that header, or every later header is read from the wrong byte.
                byte headerByte = reader.GetByte();

                switch (headerByte)
                {
                    case HeaderByte_CreaturePrefabID:
                        {
                            // A Null ID leaves the prefab reference unset instead of looking it
                            // up. The body and class cases below follow the same rule.
                            CreaturePrefabID prefabID = (CreaturePrefabID)reader.GetUShort();
                            if (prefabID != CreaturePrefabID.Null)
                            {
                                creaturePrefab = database.GetCreaturePrefabByID(prefabID);
                            }
                        }
                        break;
                    case HeaderByte_CreatureBodyID:
                        {
                            CreatureBodyID creatureBodyID = (CreatureBodyID)reader.GetUShort();
                            if (creatureBodyID != CreatureBodyID.Null)
                            {
                                creatureBodyPrefab = database.GetCreatureBodyByID(creatureBodyID);
                            }
                        }
                        break;
                    case HeaderByte_CharacterClassID:
                        {
                            CharacterClassID characterClassID = (CharacterClassID)reader.GetUShort();
                            if (characterClassID != CharacterClassID.Null)
                            {
                                characterClass = database.GetCharacterClassByID(characterClassID);
                            }
                        }
                        break;
                    case HeaderByte_SpawnVector:
                        spawnVector = reader.GetVector2();
                        break;
                    case HeaderByte_Inventory:
                        inventoryStruct = new InventoryStruct(reader);
                        break;
                    case HeaderByte_CurrentBodyWorldPosition:
                        {
                            Vector2 newPosition = reader.GetVector2();
                            bool nullifySpawnPoint = false;
                            SetCurrentBodyWorldPosition(newPosition, nullifySpawnPoint);
                        }
                        break;
                    case HeaderByte_CurrentHealth:
                        currentHealth = reader.GetUInt();
                        break;
                    case HeaderByte_GibsToSpawnOnDeath:
                        // The gib count is one byte. A count of zero leaves the list null,
                        // matching the writer, which skips the header for an empty list.
                        byte gibCount = reader.GetByte();
                        if (gibCount > 0)
                        {
                            gibIDsToSpawnOnDeath = new List<GibID>();
                            for (byte g = 0; g < gibCount; g++)
                            {
                                GibID gibID = (GibID)reader.GetUShort();
                                gibIDsToSpawnOnDeath.Add(gibID);
                            }
                        }
                        break;
                    case HeaderByte_Velocity:
                        velocity = reader.GetVector2();
                        break;
                    case HeaderByte_FacingWest:
                        facingWest = reader.GetBool();
                        break;
                    case HeaderByte_Gold:
                        gold = reader.GetUInt();
                        break;
                    case HeaderByte_Souls:
                        souls = reader.GetUInt();
                        break;
                    case HeaderByte_Keys:
                        keys = reader.GetUInt();
                        break;
                    case HeaderByte_Level:
                        level = reader.GetUShort();
                        break;
                    case HeaderByte_IsElite:
                        isElite = reader.GetBool();
                        break;
                    case HeaderByte_NetID:
                        netID = new NetID(reader);
                        break;
                    case HeaderByte_ParentPlayerNetID:
                        parentPlayerNetID = new NetID(reader);
                        break;
                    case HeaderByte_KittensRescued:
                        kittensRescued = reader.GetUInt();
                        break;
                    case HeaderByte_AttackPowerFromLevelingUp:
                        // The value is read and discarded so the reader stays aligned with the
                        // bytes that follow; the next two such cases do the same.
                        reader.GetUInt(); // Used to be here.
                        break;
                    case HeaderByte_HealthFromLevelingUp:
                        reader.GetUInt(); // Used to be here.
                        break;
                    case HeaderByte_Deaths:
                        deaths = reader.GetUShort();
                        break;
                    case HeaderByte_Name:
                        // Matches the writer's 16-character limit for the name.
                        name = reader.GetString(maxLength: 16);
                        break;
                    case HeaderByte_ParentDungeonRoomNetID:
                        parentDungeonRoomNetID = new NetID(reader);
                        break;
                    case HeaderByte_Faction:
                        {
                            // The faction is stored as a one-byte ID and resolved through the
                            // database.
                            FactionID factionID = (FactionID)reader.GetByte();
                            faction = db.GetFactionByID(factionID);
                        }
                        break;
                    case HeaderByte_ItemGridStruct_WeaponWheel:
                        // The reader stops here with constructedOkay false, leaving any later
                        // fields unread and at their defaults.
                        Debug.LogWarning("WARNING: CreatureStruct is from an outdated game version. Can't import data past HeaderByte_ItemGridStruct_WeaponWheel.");
                        constructedOkay = false;
                        return;
                    case HeaderByte_HealthRegenCooldownTimer:
                        TimerData healthRegenCooldownTimerData = reader.GetTimerData();
                        healthRegenCooldownTimer.ImportTimerData(healthRegenCooldownTimerData);
                        break;
                    case HeaderByte_MovementDirection:
                        movementDirection = (Direction)reader.GetByte();
                        break;
                    case HeaderByte_TemporaryItem:
                        {
                            TemporaryItemID temporaryItemID = (TemporaryItemID)reader.GetUShort();
                            currentTemporaryItemPrefab = db.GetTemporaryItem(temporaryItemID);
                        }
                        break;
                    case HeaderByte_PinwheelDamageCooldownTimer:
                        TimerData pinwheelDamageCooldownTimerData = reader.GetTimerData();
                        pinwheelDamageCooldownTimer.ImportTimerData(pinwheelDamageCooldownTimerData);
                        break;
                    case HeaderByte_SoulGroups:
                        soulGroups = reader.GetByte();
                        break;
                    case HeaderByte_Skills:
                        // Each skill is read by Skill.NewFromReader and keyed by its own ID.
                        // Dictionary.Add throws on a duplicate key, so a stream holding the same
                        // skill twice fails here; debuffs below follow the same rule.
                        byte skillCount = reader.GetByte();
                        for (byte s = 0; s < skillCount; s++)
                        {
                            Skill skill = Skill.NewFromReader(reader);
                            skills.Add(skill.SkillID, skill);
                        }
                        break;
                    case HeaderByte_Debuffs:
                        byte debuffCount = reader.GetByte();
                        for (byte d = 0; d < debuffCount; d++)
                        {
                            Debuff debuff = Debuff.NewFromReader(reader);
                            debuffs.Add(debuff.DebuffID, debuff);
                        }
                        break;
                    case HeaderByte_Tag:
                        tagID = (TagID)reader.GetUShort();
                        break;
                    case HeaderByte_EliteChestNetID:
                        eliteChestNetID = new NetID(reader);
                        break;
                    case HeaderByte_HealthPotionTicker:
                        healthPotionTicker = new HealthPotionTicker(reader);
                        break;
                    case HeaderByte_TotalEnemiesSlain:
                        reader.GetUInt(); // Used to be here.
                        break;
                    case HeaderByte_Rewards:
                        // Rewards are appended to the existing list, which starts empty in a new
                        // struct; the count is a ushort, as the writer puts it.
                        ushort rewardCount = reader.GetUShort();
                        for (ushort r = 0; r < rewardCount; r++)
                        {
                            Reward reward = Reward.NewFromReader(reader);
                            rewards.Add(reward);
                        }
                        break;
                    case HeaderByte_BloatStuff:
                        bloatState = (BloatState)reader.GetByte();

                        TimerData bloatTimerData = reader.GetTimerData();
                        bloatTimer.ImportTimerData(bloatTimerData);
                        break;
                    case HeaderByte_ElementalSpinnerTrapCooldownTimer:
                        TimerData elementalSpinnerTrapCooldownTimerData = reader.GetTimerData();
                        elementalSpinnerTrapCooldownTimer.ImportTimerData(elementalSpinnerTrapCooldownTimerData);
                        break;
                    case HeaderByte_TreasuresDroppedFromFullPockets:
                        treasuresDroppedFromFullPockets = reader.GetByte();
                        break;
                    case HeaderByte_PendingRewardSets:
                        // A new list replaces any existing one, so pending reward sets are always
                        // exactly those in the stream.
                        ushort pendingRewardSetsCount = reader.GetUShort();
                        pendingRewardSets = new List<RewardSet>();
                        for (ushort p = 0; p < pendingRewardSetsCount; p++)
                        {
                            RewardSet rewardSet = new RewardSet(reader);
                            pendingRewardSets.Add(rewardSet);
                        }
                        break;
                    case HeaderByte_IsBoss:
                        isBoss = reader.GetBool();
                        break;
                    case HeaderByte_ConversationID:
                        conversationID = (ConversationID)reader.GetUShort();
                        break;
                    case HeaderByte_RigidbodyRotation:
                        rigidbodyRotation = reader.GetFloat();
                        break;
                    case HeaderByte_RigidbodyAngularVelocity:
                        rigidbodyAngularVelocity = reader.GetFloat();
                        break;
                    case HeaderByte_CreatureAIState:
                        creatureAIState = (CreatureAIState)reader.GetByte();
                        break;
                    case HeaderByte_KittenStyle:
                        kittenStyle = (KittenStyle)reader.GetUShort();
                        break;
                    case HeaderByte_BlessingIDToGrant:
                        blessingIDToGrant = (BlessingID)reader.GetUShort();
                        break;
                    case HeaderByte_CreatureAIOverride:
                        aiOverride = (CreatureAIOverride)reader.GetByte();
                        break;
                    case HeaderByte_IsGuardingKitten:
                        isGuardingKitten = reader.GetBool();
                        break;
                    case HeaderByte_SeedFactory_Rewards:
                        seedFactory_rewards = reader.GetSeedFactory();
                        break;
                    case HeaderByte_Journal:
                        // The journal is built with a reference to this struct, so HasJournal
                        // turns true and Journal returns the loaded one.
                        journal = new Journal(reader, this);
                        break;
                    case HeaderByte_RoomObjectNetIDToWarpToUponLoad:
                        // Goes through the property into the same backing field the writer reads.
                        RoomObjectNetIDToWarpToUponLoad = new NetID(reader);
                        break;
                    case HeaderByte_ThroatMode:
                        throatMode = (ThroatMode)reader.GetUShort();
                        break;
                    case HeaderByte_CreatureSpawnType:
                        spawnType = (CreatureSpawnType)reader.GetByte();
                        break;
                    // End-of-struct marker, written last by AddBytesToWriter; returning here
                    // leaves any bytes after it unread for the caller.
                    case 255:
                        constructedOkay = true;
                        return;
                    case 0:
                        // InventoryStruct can end up here because its reader consumes the terminator byte. This doesn't need a warning because it's no big deal.
                        break;
                    default:
                        // An unknown header is only logged. Reading carries on with the next byte
                        // as a header, so any payload that followed the unknown header is read as
                        // headers too.
                        Debug.LogWarning("WARNING: No CreatureStruct header byte case set for " + headerByte);
                        break;
                }
            }


            // Reached when the data runs out without a 255 marker; that still counts as a good
            // construction.
            constructedOkay = true;
        }

        /// <summary>
        /// Writes the struct as tagged fields, ending with 255. Spawn vector, position, health,
        /// level and faction are always written; the rest are written only when they differ from
        /// their defaults, and the reader leaves skipped fields at those defaults. The reader
        /// switches on each header, so the order here only has to keep each header directly before
        /// its own payload. faction must not be null.
        /// </summary>
        public void AddBytesToWriter(NetDataWriter writer)
        {
            // Prefab, body and class are written as ushort IDs and only when assigned, which the
            // reader pairs with its Null-ID check.
            if (creaturePrefab)
            {
                writer.Put(HeaderByte_CreaturePrefabID);
                writer.Put((ushort)creaturePrefab.id);
            }

            if (creatureBodyPrefab)
            {
                writer.Put(HeaderByte_CreatureBodyID);
                writer.Put((ushort)creatureBodyPrefab.id);
            }

            if (characterClass)
            {
                writer.Put(HeaderByte_CharacterClassID);
                writer.Put((ushort)characterClass.id);
            }

            writer.Put(HeaderByte_SpawnVector);
            writer.Put(spawnVector);

            // The inventory is written only when it holds item netIDs; InventoryStruct writes its
            // own data, including a terminator the reader may later see as header 0.
            if (inventoryStruct.ItemNetIDs_Readonly.Count > 0)
            {
                writer.Put(HeaderByte_Inventory);
                inventoryStruct.AddBytesToWriter(writer);
            }

            writer.Put(HeaderByte_CurrentBodyWorldPosition);
            writer.Put(CurrentBodyWorldPosition);

            writer.Put(HeaderByte_CurrentHealth);
            writer.Put(currentHealth);

            if (gibIDsToSpawnOnDeath != null && gibIDsToSpawnOnDeath.Count > 0)
            {
                writer.Put(HeaderByte_GibsToSpawnOnDeath);
                // The count goes out as one byte to match the reader's GetByte. Each gib ID is
                // written as a ushort.
                writer.Put((byte)gibIDsToSpawnOnDeath.Count);
                for (byte g = 0; g < gibIDsToSpawnOnDeath.Count; g++)
                {
                    GibID gibID = gibIDsToSpawnOnDeath[g];
                    writer.Put((ushort)gibID);
                }
            }

            if (velocity != Vector2.zero)
            {
                writer.Put(HeaderByte_Velocity);
                writer.Put(velocity);
            }

            if (facingWest)
            {
                writer.Put(HeaderByte_FacingWest);
                writer.Put(facingWest);
            }

            if (gold > 0)
            {
                writer.Put(HeaderByte_Gold);
                writer.Put(gold);
            }

            if (souls > 0)
            {
                writer.Put(HeaderByte_Souls);
                writer.Put(souls);
            }

            if (keys > 0)
            {
                writer.Put(HeaderByte_Keys);
                writer.Put(keys);
            }

            // Level is always written, even at its default, so a loaded creature never keeps an
            // unset level.
            writer.Put(HeaderByte_Level);
            writer.Put(level);

            if (isElite)
            {
                writer.Put(HeaderByte_IsElite);
                writer.Put(isElite);
            }

            if (netID.ushortValue > 0)
            {
                writer.Put(HeaderByte_NetID);
                netID.AddBytesToWriter(writer);
            }

            if (parentPlayerNetID.ushortValue > 0)
            {
                writer.Put(HeaderByte_ParentPlayerNetID);
                parentPlayerNetID.AddBytesToWriter(writer);
            }

            if (kittensRescued > 0)
            {
                writer.Put(HeaderByte_KittensRescued);
                writer.Put(kittensRescued);
            }

            if (deaths > 0)
            {
                writer.Put(HeaderByte_Deaths);
                writer.Put(deaths);
            }

            // Has.Length skips both null and empty names; the 16-character limit matches the
            // reader.
            if (Has.Length(name))
            {
                writer.Put(HeaderByte_Name);
                writer.Put(name, maxLength: 16);
            }

            if (parentDungeonRoomNetID.ushortValue > 0)
            {
                writer.Put(HeaderByte_ParentDungeonRoomNetID);
                parentDungeonRoomNetID.AddBytesToWriter(writer);
            }

            // The faction's ID is written as one byte, the same size the reader reads.
            writer.Put(HeaderByte_Faction);
            writer.Put((byte)faction.id);

            // Timers are written only while still running, so a finished timer stays at its
            // default on load. The pinwheel and elemental spinner timers below follow the same
            // rule.
            if (!healthRegenCooldownTimer.IsDone)
            {
                writer.Put(HeaderByte_HealthRegenCooldownTimer);
                TimerData healthRegenCooldownTimerData = healthRegenCooldownTimer.TimerData;
                writer.Put(healthRegenCooldownTimerData);
            }

            if (movementDirection != Direction.None)
            {
                writer.Put(HeaderByte_MovementDirection);
                writer.Put((byte)movementDirection);
            }

            if (currentTemporaryItemPrefab)
            {
                writer.Put(HeaderByte_TemporaryItem);
                writer.Put((ushort)currentTemporaryItemPrefab.id);
            }

            if (!pinwheelDamageCooldownTimer.IsDone)
            {
                writer.Put(HeaderByte_PinwheelDamageCooldownTimer);
                writer.Put(pinwheelDamageCooldownTimer.TimerData);
            }

            if (soulGroups > 0)
            {
                writer.Put(HeaderByte_SoulGroups);
                writer.Put(soulGroups);
            }

            if (skills.Count > 0)
            {
                writer.Put(HeaderByte_Skills);
                // The count is one byte, which LearnOrUpgradeSkill's MaximumSkills cap keeps in
                // range for skills. Each skill writes its own bytes for Skill.NewFromReader to
                // read.
                writer.Put((byte)skills.Count);
                foreach (KeyValuePair<SkillID, Skill> kvp in skills)
                {
                    Skill skill = kvp.Value;
                    skill.AddBytesToWriter(writer);
                }
            }

            if (debuffs.Count > 0)
            {
                writer.Put(HeaderByte_Debuffs);
                writer.Put((byte)debuffs.Count);
                foreach (KeyValuePair<DebuffID, Debuff> kvp in debuffs)
                {
                    Debuff debuff = kvp.Value;
                    debuff.AddBytesToWriter(writer);
                }
            }

            if(tagID != TagID.Null)
            {
                writer.Put(HeaderByte_Tag);
                writer.Put((ushort)tagID);
            }

            if (eliteChestNetID.ushortValue > 0)
            {
                writer.Put(HeaderByte_EliteChestNetID);
                eliteChestNetID.AddBytesToWriter(writer);
            }

            // The potion ticker is written only while it has heals in progress.
            if (healthPotionTicker.HasActiveHeals)
            {
                writer.Put(HeaderByte_HealthPotionTicker);
                healthPotionTicker.AddBytesToWriter(writer);
            }

            if (rewards.Count > 0)
            {
                writer.Put(HeaderByte_Rewards);
                // The reward count goes out as a ushort, so up to 65,535 rewards fit, matching the
                // reader.
                writer.Put((ushort)rewards.Count);
                foreach(Reward reward in rewards)
                {
                    reward.AddBytesToWriter(writer);
                }
            }

            if(bloatState != BloatState.Null)
            {
                writer.Put(HeaderByte_BloatStuff);
                writer.Put((byte)bloatState);

                TimerData bloatTimerData = bloatTimer.TimerData;
                writer.Put(bloatTimerData);
            }

            if (!elementalSpinnerTrapCooldownTimer.IsDone)
            {
                writer.Put(HeaderByte_ElementalSpinnerTrapCooldownTimer);
                TimerData elementalSpinnerTrapCooldownTimerData = elementalSpinnerTrapCooldownTimer.TimerData;
                writer.Put(elementalSpinnerTrapCooldownTimerData);
            }

            if(treasuresDroppedFromFullPockets > 0)
            {
                writer.Put(HeaderByte_TreasuresDroppedFromFullPockets);
                writer.Put(treasuresDroppedFromFullPockets);
            }

            if (pendingRewardSets != null && pendingRewardSets.Count > 0)
            {
                writer.Put(HeaderByte_PendingRewardSets);
                writer.Put((ushort)pendingRewardSets.Count);
                foreach(RewardSet rewardSet in pendingRewardSets)
                {
                    rewardSet.AddBytesToWriter(writer);
                }
            }

            if(isBoss)
            {
                writer.Put(HeaderByte_IsBoss);
                writer.Put(isBoss);
            }

            if(conversationID != ConversationID.Null)
            {
                writer.Put(HeaderByte_ConversationID);
                writer.Put((ushort)conversationID);
            }

            // Rotation and angular velocity are stored only for Zaerie bodies and only when
            // non-zero.
            if(UsesRigidbodyRotation && rigidbodyRotation != 0)
            {
                writer.Put(HeaderByte_RigidbodyRotation);
                writer.Put(rigidbodyRotation);
            }

            if(UsesRigidbodyAngularVelocity && rigidbodyAngularVelocity != 0)
            {
                writer.Put(HeaderByte_RigidbodyAngularVelocity);
                writer.Put(rigidbodyAngularVelocity);
            }

            if(creatureAIState != CreatureAIState.Null)
            {
                writer.Put(HeaderByte_CreatureAIState);
                writer.Put((byte)creatureAIState);
            }

            if(kittenStyle != KittenStyle.Default)
            {
                writer.Put(HeaderByte_KittenStyle);
                writer.Put((ushort)kittenStyle);
            }

            if(blessingIDToGrant != BlessingID.Null)
            {
                writer.Put(HeaderByte_BlessingIDToGrant);
                writer.Put((ushort)blessingIDToGrant);
            }

            if(aiOverride != CreatureAIOverride.Null)
            {
                writer.Put(HeaderByte_CreatureAIOverride);
                writer.Put((byte)aiOverride);
            }

            if(isGuardingKitten)
            {
                writer.Put(HeaderByte_IsGuardingKitten);
                writer.Put(isGuardingKitten);
            }

            if(seedFactory_rewards != null)
            {
                writer.Put(HeaderByte_SeedFactory_Rewards);
                writer.Put(seedFactory_rewards);
            }

            if (HasJournal)
            {
                writer.Put(HeaderByte_Journal);
                journal.AddBytesToWriter(writer);
            }

            if (_roomObjectNetIDToWarpToUponLoad.ushortValue > 0)
            {
                writer.Put(HeaderByte_RoomObjectNetIDToWarpToUponLoad);
                _roomObjectNetIDToWarpToUponLoad.AddBytesToWriter(writer);
            }

            if(throatMode != ThroatMode.None)
            {
                writer.Put(HeaderByte_ThroatMode);
                writer.Put((ushort)throatMode);
            }

            if(spawnType != CreatureSpawnType.Regular)
            {
                writer.Put(HeaderByte_CreatureSpawnType);
                writer.Put((byte)spawnType);
            }

            // Closing marker the reader stops on; it must stay last so the reader returns without
            // reading past this struct.
            writer.Put((byte)255);
        }

        #region --------------------
        // ## Static Methods
        #endregion - - - - - - - - - - - - - - - - - - - -

        public static CreatureStruct CreateAndLinkNakedCreatureStructForPlayer(PlayerStruct playerStruct, CreatureBody creatureBodyPrefab, CharacterClassID newCharacterClassID, GameStruct gameStruct)
        {
            // A player creature needs its player's netID first, because the two are linked both
            // ways below.
            if (playerStruct.netID.ushortValue == 0)
            {
                Debug.LogError("ERROR: playerStruct's netID must be assigned before we can create a basic creatureStruct");
                return null;
            }

            // This local db is the player's NetIDDatabase. It hides the db used elsewhere in this
            // class for prefabs and profiles.
            NetIDDatabase db = playerStruct.parentNetIDDatabase;
            Database database = Database.Global;

            CreaturePrefab creaturePrefab = database.GetCreaturePrefabByID(CreaturePrefabID.Custom);
            CharacterClass characterClass = database.GetCharacterClassByID(newCharacterClassID);

            // Current health starts at uint.MaxValue, above any MaxHealth, so HasFullHealth is
            // true until something lowers it. The creature starts at level 1 with no gold, souls,
            // keys or gibs, in the light faction and with the Regular spawn type.
            CreatureStruct creatureStruct = new CreatureStruct(gameStruct, creaturePrefab, creatureBodyPrefab, characterClass, Vector2.zero, Vector2.zero, uint.MaxValue, null, Vector2.zero, false, 0, 0, 0, 1, false, NetID.zero, 0, database.faction_light, false, CreatureSpawnType.Regular);
            // The struct gets a new Master netID, goes into the database, and only then is
            // cross-linked with the player struct, which records its netID.
            creatureStruct.AssignNewNetID(db, NetIDType.Master);
            db.InsertCreatureStruct(creatureStruct);
            playerStruct.creatureNetID = creatureStruct.netID;
            creatureStruct.parentPlayerNetID = playerStruct.netID;

            // A value from the whole int range, taken from the game's player-creation seed
            // factory, seeds a fresh reward seed factory. CreateRewardSet draws from it on offline
            // level-ups.
            int seed = gameStruct.seedFactory_playerCreatureCreation.GetRandomInt(int.MinValue, int.MaxValue);
            creatureStruct.seedFactory_rewards = new SeedFactory();
            creatureStruct.seedFactory_rewards.Init(seed);

            return creatureStruct;
        }

        #region --------------------
        // ## Extra Damage From Colliding With Gas
        #endregion - - - - - - - - - - - - - - - - - - - -

        /// <summary>
        /// Prevents creature from receiving Deathstrike more than once from the same creature.
        /// </summary>
        bool CanBeAffectedByDeathstrike(Creature fromCreature)
        {
            // Player creatures, bosses and damage with no source creature never take a
            // deathstrike. A true result also records the attacker, so later deathstrikes from the
            // same attacker fall through to regular damage. The set is keyed only by the
            // attacker's ushort netID value.
            if (BelongsToAPlayer || isBoss || !fromCreature) { return false; }
            ushort creatureNetID = fromCreature.creatureStruct.netID.ushortValue;
            if (hashSet_creatureNetIDDeathstrikes.Contains(creatureNetID)) { return false; }
            hashSet_creatureNetIDDeathstrikes.Add(creatureNetID);
            return true;
        }

        /// <summary>
        /// Taken from the alterant tracker, so it changes only after an alterant rebuild.
        /// </summary>
        bool IsInvincible { get { return this.AlterantTracker.hasInvincibility; } }

        /// <summary>
        /// Works out the damage, applies it locally when this device may, sends it to the server
        /// online, then runs feedback: floating text, HUD, camera, debuffs, knockback and death. It
        /// returns false when a gate or the poison floor stops the hit. In every other case it
        /// returns true, even when online rules leave the damage to the server.
        /// </summary>
        public bool ReceiveDamage(Creature fromCreature, Vector2 fromPosition, DamageBlob damageBlob, Trap fromTrap, LastHitInfo newLastHitInfo)
        {
            // Can't receive damage?
            if (!IsAlive || IsInvincible)
            {
                return false;
            }

            // Damage is refused while the room transitioner says creatures cannot be hurt. It is
            // also refused for player creatures and kittens while the player is invulnerable, and
            // for everyone under the nullify-all-damage cheat. For creatures not owned by a
            // player, the kitten check reads creature.body, so creature must be set.
            if (!game.dungeonRoomTransitioner.CreaturesCanReceiveDamage)
            {
                return false;
            }

            if (BelongsToAPlayer || creature.body.IsKitten)
            {
                if(game.PlayerIsInvulnerable) { return false; }
            }

            if (game.cheat_nullifyAllDamage.isEnabled) { return false; }

            // Prep
            uint finalAmount;
            bool wasDeathstrike;

            // Calculate Final Damage
            if (damageBlob.isDeathstrike && CanBeAffectedByDeathstrike(fromCreature)) // Handle deathstrike
            {
                // A deathstrike deals exactly the current health, so the hit is lethal unless a
                // later clamp lowers it.
                finalAmount = currentHealth;
                wasDeathstrike = true;
                game.EmitDeathstrikeEffect(creature.body.centerPoint.position);
            }
            else // Handle regular damage path
            {
                wasDeathstrike = false;
                finalAmount = damageBlob.amount;

                // Regular damage starts at the blob amount, plus the extra damage against elites
                // when this creature is elite.
                if (isElite) { finalAmount += damageBlob.extraDamageAgainstElites; }

                uint flatDamageReduction = 0;

                // Get resists
                ushort allResist = alterantTracker.coreAttribute_allResist.amount;
                if (allResist > 0) { flatDamageReduction += allResist; }

                ushort otherResists;
                ElementID elementID = damageBlob.element.id;
                switch (elementID)
                {
                    case ElementID.Physical:    otherResists = alterantTracker.coreAttribute_physicalResist.amount;     break;
                    case ElementID.Arcane:      otherResists = alterantTracker.coreAttribute_arcaneResist.amount;       break;
                    case ElementID.Fire:        otherResists = alterantTracker.coreAttribute_fireResist.amount;         break;
                    case ElementID.Lightning:   otherResists = alterantTracker.coreAttribute_lightningResist.amount;    break;
                    case ElementID.Poison:      otherResists = alterantTracker.coreAttribute_poisonResist.amount;       break;
                    default:                    otherResists = 0;                                                       break;
                }
                // Non-physical elements also get elemental resist. Example: 20 fire damage against
                // all-resist 3, fire resist 5 and elemental resist 4 gives a reduction of 12 and a
                // final 8.
                if (elementID != ElementID.Physical) { otherResists += alterantTracker.coreAttribute_elementalResist.amount; }
                if (otherResists > 0) { flatDamageReduction += otherResists; }

                // Subtract resists
                if (flatDamageReduction > 0)
                {
                    // When resists equal or pass the damage, the hit still deals 1; 10 damage
                    // against 12 resist deals 1, not 0.
                    if (flatDamageReduction >= finalAmount) { finalAmount = 1; }
                    else { finalAmount -= flatDamageReduction; }
                }
            }

            bool shouldActuallyDealDamage = true;

            // Don't damage player creature that this device doesn't own.
            Player player = creature ? creature.player : null;
            if (player)
            {
                if (damageBlob.amountIsFromPoisonDebuff) // Poison always leaves creature with at least 1 hp
                {
                    // For a player creature at 1 hp, poison refuses the hit before any sound or
                    // vibration. Otherwise poison is capped to leave 1 hp: 9 poison at 5 hp
                    // becomes 4.
                    if (currentHealth == 1) { return false; }
                    if (finalAmount >= currentHealth) { finalAmount = currentHealth - 1; }
                }

                db.playerReceiveDamageSoundProfile.PlaySoundEffect();
                player.creature.Flinch(0.15f);
                player.AddVibration_OnReceiveDamage(currentHealth, MaxHealth);

                // Dev command unlimited health
                if (db.devCommand_unlimitedHealth.isEnabled) { finalAmount = 0; }
                else if (!damageBlob.isDeathstrike)
                {
                    // The alterant damage limit caps each non-deathstrike hit on a player
                    // creature. The test uses the blob's isDeathstrike flag, so a deathstrike blob
                    // is never capped even when it was handled as regular damage.
                    uint incomingDamageLimit = alterantTracker.IncomingDamageLimit;
                    if (finalAmount > incomingDamageLimit) { finalAmount = incomingDamageLimit; }
                }
            }

            bool sentDamageToServer = false;

            if (device.IsOnline)
            {
                // Online, this device reports the hit when it owns the victim as a player
                // creature. It also reports an enemy hit by a player creature, and, as host or
                // captain, an enemy hit by another enemy or a trap. Any other online hit is left
                // for another device. This step reads creature.body, so creature must be set.
                if (player || (fromCreature && fromCreature.player && IsEnemyOrMinion) || (fromCreature && fromCreature.creatureStruct.IsEnemyOrMinion && IsEnemyOrMinion && device.IsHostOrCaptain) || (fromTrap && IsEnemyOrMinion && device.IsHostOrCaptain))
                {
                    NetworkStruct_NetID_UInt_Float_Vector2 networkStruct = new NetworkStruct_NetID_UInt_Float_Vector2(netID, finalAmount, fromPosition.x, (Vector2)creature.body.transform.position);
                    network.message_dealDamageToCreature.SendToServer(networkStruct);
                    sentDamageToServer = true;
                }
                else
                {
                    // Online hits this device does not report are not applied here, though the
                    // text, HUD and effects below can still run.
                    shouldActuallyDealDamage = false;
                }
            }

            if (shouldActuallyDealDamage)
            {
                // Damage is applied locally both offline and when the hit was just reported to the
                // server.
                AlterCurrentHealthViaDamage(finalAmount, damageBlob.amountIsFromPoisonDebuff);

                CreatureStruct fromCreatureStruct = fromCreature?.creatureStruct;

                // The attacker's netID is written into the hit info before it is stored as the
                // last hit.
                if(fromCreatureStruct != null) { newLastHitInfo.creatureThatDealtDamageNetID = fromCreatureStruct.netID; }

                localLastHitInfo = newLastHitInfo;

                if (fromCreatureStruct != null)
                {
                    if (fromCreatureStruct.HasJournal)
                    {
                        Journal fromJournal = fromCreatureStruct.Journal;
                        ushort roomNumber = game.currentGameStruct.CurrentDungeonRoomStruct.RoomNumber;
                        bool isCrit = damageBlob.isCrit && !wasDeathstrike;
                        fromJournal.RecordEvent_DealtDamage(roomNumber, damageBlob.attackID, finalAmount, wasDeathstrike, isCrit);
                    }

                    // Both sides' alterants react only when there is an attacker; trap or
                    // sourceless damage skips them.
                    this.AlterantTracker.OnReceivedDamage(game.seedFactory_generic);
                    fromCreatureStruct.AlterantTracker.OnDealtDamage(this.creature, game.seedFactory_generic, finalAmount, damageBlob);
                }
            }

            // Every hit that gets this far pauses health regen for 3 seconds, even one not applied
            // on this device. The regen ticker is re-enabled only when damage was applied.
            healthRegenCooldownTimer.SetNewDuration(3);
            if (shouldActuallyDealDamage && creature) { creature.healthRegenTicker.EnableHealthRegenTickerIfNeeded(); }

            if (creature)
            {
                // An attacking player creature sees the damage number even when the hit was left
                // for another device.
                if (shouldActuallyDealDamage || (fromCreature && fromCreature.player))
                {
                    game.floatingTextFactory.CreateFloatingText(creature.body.exclamationPoint.position, damageBlob.isCrit ? db2.floatingTextProfile_enemyReceivedDamage_crit : db.floatingTextProfile_enemyReceivedDamage, New.StringBuilder("-").Add(finalAmount).ToString());
                }
            }

            if (damageBlob.isCrit) { game.PlayGoreSound_OnCrit(); }

            if (player)
            {
                HUD hud = player.hud;
                hud.SetHealth(creature, true);

                // Share of max health lost in this hit; 10 damage against 50 max health passes
                // 0.2, alongside the total share now missing.
                float healthMissingPercentage = (float)finalAmount / (float)MaxHealth;
                hud.damageBar.OnDamageReceived(healthMissingPercentage, HealthPercentageMissing);

                if(game.option_shakeUIOnHit.IsEnabled)
                {
                    hud.ShakeAllPanels(player);
                }
            }

            // Whether the creature survived decides the rest. Survivors get debuffs, hit sounds,
            // knockback and AI reaction, while a killing blow gets the death path and the heavier
            // cutscene camera shake.
            bool applyDebuffIfPossible = IsAlive;

            // Happens after we set the healthbar or the damage bar will look like it's regenerating
            if (player)
            {
                if (game.TotalHumanPlayers == 1)
                {
                    game.screenHitFlasher.Flash(damageBlob.element.id);

                    if (game.option_shakeCameraOnHit.IsEnabled)
                    {
                        bool includeX = true;
                        bool includeY = true;
                        ShakeAmount amount;
                        bool waitForCutscenesToFinish;
                        if (applyDebuffIfPossible)
                        {
                            amount = ShakeAmount.Regular;
                            waitForCutscenesToFinish = false;
                        }
                        else
                        {
                            // A lethal hit on a lone player uses the stronger zoomed shake and
                            // waits for cutscenes.
                            amount = ShakeAmount.StoneOfDiashan_ZoomedInWithCutscene;
                            waitForCutscenesToFinish = true;
                        }

                        game.gameCamera.Shake(includeX, includeY, amount, waitForCutscenesToFinish);
                    }
                }

                // Dying to one's own weapon is reported to the account as a suicide with that
                // weapon's item ID.
                if (!applyDebuffIfPossible && fromCreature && fromCreature.player == player && damageBlob.parentWeaponItemID != InventoryItemID.Null)
                {
                    game.account.OnPlayerSuicided(damageBlob.parentWeaponItemID);
                }
            }

            if (applyDebuffIfPossible)
            {
                DamageProfile_Debuff damageProfile_debuff = damageBlob.damageProfile_debuff;
                if (damageProfile_debuff.IsValid)
                {
                    InventoryItemID parentWeaponItemID = damageBlob.parentWeaponItemID;
                    bool beingAppliedForFirstTime = true;
                    ApplyDebuff(damageProfile_debuff, beingAppliedForFirstTime, parentWeaponItemID, sentDamageToServer);
                }
            }

            if (creature)
            {
                CreatureBody body = creature.body;
                Rigidbody2D bodyRb = body.thisRigidbody;

                // Zaerie bodies bounce on hit, but only on a device that applies physics for the
                // hit: offline play, or the device that just reported it.
                if (IsZaerie && (device.IsOffline || sentDamageToServer))
                {
                    Vector2 rbVelocity = bodyRb.velocity;
                    float vX = rbVelocity.x;

                    float bodyX = body.centerPoint.position.x;
                    float fromX = fromPosition.x;

                    // Horizontal speed is pointed away from the hit source and raised by 2. Moving
                    // at 3 to the east with the source further east gives -5; a source at the same
                    // x leaves it unchanged.
                    if (bodyX < fromX)
                    {
                        vX = -Mathf.Abs(vX) - 2;
                    }
                    else if (bodyX > fromX)
                    {
                        vX = Mathf.Abs(vX) + 2;
                    }

                    // Vertical speed is flipped and pushed 1 further in its new direction: 4
                    // becomes -5. At exactly 0, the negated value is not below zero, so it becomes
                    // 1.
                    float vY = -rbVelocity.y;

                    vY += (vY < 0) ? -1 : 1;

                    bodyRb.velocity = new Vector2(vX, vY);

                    if (sentDamageToServer)
                    {
                        SendZaerieRotationToServerIfNeeded();
                    }
                }

                if (applyDebuffIfPossible)
                {
                    if (creature)
                    {
                        if (damageBlob.amountIsFromPoisonDebuff)
                        {
                            db2.soundEffect_poisonTick.PlaySoundEffect();
                        }
                        else
                        {
                            SoundEffectProfile onHitSoundProfile = body.profile.onHitSoundProfile;
                            if (onHitSoundProfile)
                            {
                                onHitSoundProfile.PlaySoundEffect();
                            }
                        }

                        if (!damageBlob.isCrit && !damageBlob.amountIsFromPoisonDebuff && damageBlob.parentWeaponItemID != InventoryItemID.Null)
                        {
                            game.PlayGoreSound_OnHit();
                        }
                    }

                    UpdateEliteHealthbarIfNeeded();

                    if (fromTrap)
                    {
                        creature.trapDamageNullifier.NullifyTrapDamage(fromTrap);

                        // Trap hits start per-trap cooldowns: 1.3 seconds for pinwheels, which
                        // CanReceivePinwheelDamage reads, and 1 second for elemental spinners.
                        if (fromTrap is PinwheelTrap)
                        {
                            pinwheelDamageCooldownTimer.SetNewDuration(1.3f);
                        }
                        else if(fromTrap is Trap_ElementalSpinner)
                        {
                            elementalSpinnerTrapCooldownTimer.SetNewDuration(1f);
                        }
                    }

                    // Knockback is skipped for poison ticks and kinematic bodies. A zero knockback
                    // applies the generic tiny knockback only if the blob asks for it.
                    if (!damageBlob.amountIsFromPoisonDebuff && bodyRb.bodyType != RigidbodyType2D.Kinematic)
                    {
                        Vector2 knockback = damageBlob.knockback;
                        if (knockback == Vector2.zero)
                        {
                            if (damageBlob.applyGenericTinyKnockback)
                            {
                                Game.MakeCreatureFly_GenericTinyKnockback(fromPosition, creature);
                            }
                        }
                        else
                        {
                            bodyRb.Knockback(fromPosition.x, knockback);
                        }
                    }

                    body.spriteHitFlasher.FlashSprites_RedHit();
                    creature.ShakeAndFlinchNeck();
                    // Re-queues an alterant rebuild when the tracker has alterants that depend on
                    // damage taken.
                    RecalculateAlterantsForExtraDamage();
                    CreatureAI ai = creature.ai;
                    if (ai.enabled) { ai.OnCreatureReceivedDamage(); }
                }
                // Death
                else
                {
                    // Only offline play slays here. Online, AlterCurrentHealthViaDamage holds
                    // creatures with no local Player at 1 hp.
                    if (device.IsOffline)
                    {
                        creature.Slay(fromPosition, false);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Online only, and only for Zaerie bodies. It sends the body's position, then rotation,
        /// angular velocity, velocity and position again, so the server gets the result of the
        /// bounce. creature must be set.
        /// </summary>
        public void SendZaerieRotationToServerIfNeeded()
        {
            if (device.IsOnline)
            {
                if (IsZaerie)
                {
                    CreatureBody body = creature.body;
                    Vector2 worldPos = body.transform.position;

                    NetworkStruct_NetID_Vector2 posStruct = new NetworkStruct_NetID_Vector2(netID, worldPos);
                    network.message_setCreaturePosition.SendToServer(posStruct);

                    Rigidbody2D rb = body.thisRigidbody;

                    NetworkStruct_NetID_Float_Float_Vector2_Vector2 struct_NetID_Float_Float_Vector2_Vector2 = new NetworkStruct_NetID_Float_Float_Vector2_Vector2(netID, rb.rotation, rb.angularVelocity, rb.velocity, worldPos);
                    network.message_setCreatureRotationAndAngularVelocity.SendToServer(struct_NetID_Float_Float_Vector2_Vector2);
                }
            }
        }

        public string HealthStringForHud { get { return New.StringBuilder(currentHealth).Add(" / ").Add(MaxHealth).ToString(); } }
        /// <summary>
        /// Returns the local Player's HUD if the creature has one. A player creature without one
        /// gets its player struct's mini player panel, and non-player creatures get null.
        /// </summary>
        public HUD HUD {
            get
            {
                if (creature)
                {
                    Player player = creature.player;
                    if (player)
                    {
                        return player.hud;
                    }
                }

                if (!BelongsToAPlayer) { return null; }

                return ParentPlayerStruct.miniPlayerPanel;
            }
        }

        /// <summary>
        /// Queues a full rebuild only when the tracker has alterants that must be recalculated as
        /// damage is received. ReceiveDamage and ReceiveHealing both call it.
        /// </summary>
        void RecalculateAlterantsForExtraDamage()
        {
            if(alterantTracker.shouldRecalculateWhenUserReceivesDamage)
            {
                QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
            }
        }

        #region --------------------
        // ## Debuffs
        #endregion - - - - - - - - - - - - - - - - - - - -

        public void RemoveBadDebuffs()
        {
            // Bad debuffs are queued for removal instead of being removed. Removing from the
            // dictionary while enumerating it would throw.
            foreach(KeyValuePair<DebuffID, Debuff> kvp in debuffs)
            {
                Debuff debuff = kvp.Value;
                if(debuff.IsBad) 
                { 
                    QueueDebuffForRemoval(debuff.DebuffID);
                }
            }
        }

        /// <summary>
        /// Same queuing as RemoveBadDebuffs, for debuffs flagged to end when the room changes.
        /// </summary>
        public void RemoveDebuffsThatShouldBeRemovedOnRoomTransition()
        {
            foreach (KeyValuePair<DebuffID, Debuff> kvp in debuffs)
            {
                Debuff debuff = kvp.Value;
                if (debuff.ShouldBeRemovedOnRoomTransition)
                {
                    QueueDebuffForRemoval(debuff.DebuffID);
                }
            }
        }

        /// <summary>
        /// Unpacks pending debuff data into the full ApplyDebuff overload.
        /// </summary>
        public void ApplyDebuff(PendingDebuffData pendingDebuffData, bool tellServer)
        {
            ApplyDebuff(pendingDebuffData.damageProfile_debuff, pendingDebuffData.beingAppliedForFirstTime, pendingDebuffData.parentWeaponItemID, tellServer);
        }

        /// <summary>
        /// First phase of adding a debuff. Duplicates and stun or poison types the creature is
        /// immune to are dropped. An accepted debuff is queued on the body as pending data for
        /// __ApplyDebuff to add, and the server is told when tellServer is true and the game is
        /// online.
        /// </summary>
        public void ApplyDebuff(DamageProfile_Debuff damageProfile_debuff, bool beingAppliedForFirstTime, InventoryItemID parentWeaponItemID, bool tellServer)
        {
            if (debuffs.ContainsKey(damageProfile_debuff.debuffID)) { return; } // already has debuff

            // The debuff template is looked up only when an immunity might apply.
            if (alterantTracker.hasStunImmunity || alterantTracker.hasPoisonImmunity)
            {
                Debuff debuff = db.GetDebuffByID(damageProfile_debuff.debuffID);
                if (debuff.Stuns && alterantTracker.hasStunImmunity) { return; }
                if (debuff.Poisons && alterantTracker.hasPoisonImmunity) { return; }
            }

            // deliver to creature body  

            if (!creature) { return; }
            // Without a live creature and body there is nowhere to queue the debuff, so it is
            // dropped.
            CreatureBody body = creature.body;
            if (!body) { return; }

            PendingDebuffData pendingDebuffData = new PendingDebuffData(damageProfile_debuff, beingAppliedForFirstTime, parentWeaponItemID);
            body.debuffsToAdd.Add(pendingDebuffData);

            if(tellServer && device.IsOnline)
            {
                NetworkStruct_NetID_PendingDebuffData networkStruct = new NetworkStruct_NetID_PendingDebuffData(netID, pendingDebuffData);
                network.message_applyDebuff.SendToServer(networkStruct);
            }
        }

        /// <summary>
        /// Second phase: turns pending data into a live debuff. The creature may have gained the
        /// same debuff since it was queued, so duplicates are checked again. The duration is
        /// extended before the debuff takes its values from the profile.
        /// </summary>
        public void __ApplyDebuff(PendingDebuffData debuffData)
        {
            if (debuffs.ContainsKey(debuffData.damageProfile_debuff.debuffID)) { return; } // already has debuff

            Debuff debuff = db.GetDebuffByID(debuffData.damageProfile_debuff.debuffID).NewDebuff(debuffData.parentWeaponItemID);
            debuff.parentCreature = creature;

            // Only timed, extendable debuffs get the buff duration bonus; a 4-second debuff with
            // 1.5 seconds of extension lasts 5.5 seconds. The profile is copied to a local,
            // extended, and written back into debuffData.
            if (debuffData.damageProfile_debuff.duration > 0 && debuff.CanHaveDurationExtended)
            {
                float extensionAmount = alterantTracker.coreAttribute_buffDurationExtension.seconds;
                if (extensionAmount > 0)
                {
                    DamageProfile_Debuff damageProfile_Debuff = debuffData.damageProfile_debuff;
                    damageProfile_Debuff.duration += extensionAmount;
                    debuffData.damageProfile_debuff = damageProfile_Debuff;
                }
            }

            debuff.ImportValuesFromDamageProfile(debuffData.damageProfile_debuff);

            // OnAboutToAffectCreaturePlayer runs only on first application and only for
            // player-owned creatures.
            if (debuffData.beingAppliedForFirstTime)
            {
                if(parentPlayerNetID.ushortValue > 0)
                {
                    debuff.OnAboutToAffectCreaturePlayer();
                }
            }

            debuffs.Add(debuff.DebuffID, debuff);

            // Debuffs that change stats queue an alterant rebuild on being applied.
            if (debuff.AlterantsShouldBeRebuiltUponApplicationOrRemoval)
            {
                QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
            }

            if(creature)
            {
                Player player = creature.player;
                if (player)
                {
                    float duration = debuffData.damageProfile_debuff.duration;
                    // A local player gets a status label showing the extended duration.
                    // RemoveDebuff fades the label out later.
                    debuff.statusLabel = player.hud.statusPanel.CreateLabel(debuff.Name, debuff.Profile, duration, 0f);
                }
            }

            // The debuff's own hook runs last, once it is already in the dictionary.
            debuff.OnAppliedToCreatureStruct(this);
        }

        /// <summary>
        /// Adds the active debuff to the body's removal list; RemoveDebuff does the work. creature
        /// and its body must exist when the debuff is present.
        /// </summary>
        public void QueueDebuffForRemoval(DebuffID debuffID)
        {
            if (debuffs.ContainsKey(debuffID))
            {
                Debuff debuff = debuffs[debuffID];
                creature.body.debuffsToRemove.Add(debuff);
            }
        }

        /// <summary>
        /// Removes the debuff from the dictionary, runs its removal hook and fades its status
        /// label. It also clears any pending addition of the same ID from the body, so a debuff
        /// queued but not yet applied is cancelled too. The body step runs even when the debuff was
        /// not active, so creature must be set.
        /// </summary>
        public void RemoveDebuff(DebuffID debuffID)
        {
            // remove from dictionary
            if (debuffs.ContainsKey(debuffID))
            {
                Debuff debuff = debuffs[debuffID];
                debuffs.Remove(debuffID);
                debuff.OnRemovedFromCreatureStruct(this);

                CreatureStatusLabel statusLabel = debuff.statusLabel;
                if(statusLabel != null) 
                {
                    statusLabel.FadeOut();
                    debuff.statusLabel = null;
                }
            }

            // remove from pending debuffs
            creature.body.RemovePendingDebuff(debuffID);
        }

        #region --------------------
        // ## Health + Healing + UI
        #endregion - - - - - - - - - - - - - - - - - - - -

        public void UpdateEliteHealthbarIfNeeded()
        {
            // Only elite creatures have the health bar; the null-conditional skips it when no
            // creature is spawned.
            if (isElite)
            {
                creature?.UpdateEliteHealthbar();
            }
        }

        /// <summary>
        /// Lowers health by the damage, stopping at zero. The journal records only the health
        /// actually lost: 10 damage at 7 hp records 7.
        /// </summary>
        public void AlterCurrentHealthViaDamage(uint damageAmount, bool wasFromPoisonTick)
        {
            uint damageInCurrentHealthValuesOnly;

            // Prep damage value
            if (damageAmount > currentHealth)
            {
                damageInCurrentHealthValuesOnly = currentHealth;
                currentHealth = 0;
            }
            else
            {
                damageInCurrentHealthValuesOnly = damageAmount;
                currentHealth -= damageAmount;
            }

            // stop at 1hp if it's online
            if(device.IsOnline && currentHealth < 1 && creature && !creature.player)
            {
                // Online, a creature with no local Player is held at 1 hp instead of reaching
                // zero. The held point is not recorded as lost health in the journal.
                currentHealth = 1;
            }

            if (HasJournal)
            {
                ushort roomNumber = game.currentGameStruct.CurrentDungeonRoomStruct.RoomNumber;
                Journal.RecordEvent_ReceivedDamage(roomNumber, damageInCurrentHealthValuesOnly, wasFromPoisonTick);
            }
        }

        /// <summary>
        /// Share of max health left: 30 of 120 gives 0.25.
        /// </summary>
        public float HealthPercentage { get { return (float)currentHealth / (float)MaxHealth; } }
        public float HealthPercentageMissing { get { return 1 - HealthPercentage; } }
        /// <summary>
        /// A quarter of max health, truncated: 50 max health gives 12.
        /// </summary>
        public uint AmountOfHealthToRegainOnRevival { get { return (uint)((float)MaxHealth * 0.25f); } }

        /// <summary>
        /// Adds healing, capped at MaxHealth, and only while alive unless this is a revival.
        /// Online, the heal is sent to others when tellServer is set. The journal gets the capped
        /// amount, and the HUD, elite bar, floating text and alterants update.
        /// </summary>
        public void ReceiveHealing(uint amount, bool showFloatingText, bool tellServer, HealingType healingType)
        {
            // Can't receive healing
            if (!IsAlive && healingType != HealingType.CreatureRevival) { return; }

            if (tellServer && device.IsOnline)
            {
                NetworkStruct_NetID_UInt_Byte networkStruct = new NetworkStruct_NetID_UInt_Byte(netID, amount, (byte)healingType);
                network.message_healCreature.SendToOthers(networkStruct);
            }

            // The journal entry is decided before healing: only when health was missing, a journal
            // exists, and this is not a revival.
            bool journalEntryShouldBeMade = IsMissingHealth && HasJournal && healingType != HealingType.CreatureRevival;
            uint trueAmountHealed = amount;

            currentHealth += amount;
            uint maxHealth = MaxHealth;
            if (currentHealth > maxHealth)
            {
                // Stop at MaxHealth
                if (journalEntryShouldBeMade)
                {
                    // Overflow past the cap is taken off the recorded amount. At 90 of 100,
                    // healing 25 reaches 115, so 15 is taken off and 10 is recorded.
                    uint excessFromMaxHealth = currentHealth - maxHealth;
                    trueAmountHealed -= excessFromMaxHealth;
                }

                currentHealth = maxHealth;
            }

            // Create journal entry if needed
            if(journalEntryShouldBeMade)
            {
                ushort roomNumber = gameStruct.CurrentDungeonRoomStruct.RoomNumber;
                Journal.RecordEvent_RecoveredHealth(roomNumber, trueAmountHealed);
            }

            // Update HUD
            HUD hud = HUD;
            if (hud)
            {
                hud.SetHealth(creature, false);
                hud.damageBar.OnHealingReceived(HealthPercentage);
            }

            if(creature)
            {
                UpdateEliteHealthbarIfNeeded();

                if(showFloatingText)
                {
                    game.floatingTextFactory.CreateFloatingText(creature.body.exclamationPoint.position, db.floatingTextProfile_creatureReceivedHealing, New.StringBuilder("+").Add(amount).ToString());
                }

                RecalculateAlterantsForExtraDamage();

                // Fires whenever the creature ends up full, including when it was already full
                // before this heal.
                if (HasFullHealth) { alterantTracker.OnGainedFullHealth(); }
            }
        }

        /// <summary>
        /// Rounds max health times the percentage to the nearest whole point; 0.33 of 100 gives 33.
        /// </summary>
        public uint GetAmountOfHealthToRecover(float percentage)
        {
            return (uint)Mathf.RoundToInt(((float)MaxHealth * percentage));
        }

        public void RecoverPercentageOfHealth(float percentage, bool showFloatingText, bool tellServer, HealingType healingType)
        {
            uint amount = GetAmountOfHealthToRecover(percentage);
            ReceiveHealing(amount, showFloatingText, tellServer, healingType);
        }

        #region --------------------
        // ## Other Assignments
        #endregion - - - - - - - - - - - - - - - - - - - -

        public DungeonRoomStruct ParentDungeonRoomStruct { get { return parentNetIDDatabase.GetDungeonRoomStruct(parentDungeonRoomNetID); } }

        public Vector2 CurrentBodyWorldPosition { get { return _currentBodyWorldPosition; } }

        /// <summary>
        /// Sets the stored position. Passing nullifySpawnPoint true also clears the warp target, so
        /// a load uses this position instead of a room object.
        /// </summary>
        public void SetCurrentBodyWorldPosition(Vector2 newPosition, bool nullifySpawnPoint)
        {
            _currentBodyWorldPosition = newPosition;
            if (nullifySpawnPoint) { RoomObjectNetIDToWarpToUponLoad = NetID.zero; }
        }

        #region --------------------
        // ## Inventory
        #endregion - - - - - - - - - - - - - - - - - - - -

        public WeaponStruct CreateInsertAndEquipStartingWeaponStruct(SeedFactory seedFactory, NetID forceExistingWeaponNetID)
        {
            // A netID is required because it becomes the weapon's parent inventory ID.
            if (netID.ushortValue == 0) { Debug.LogError("ERROR: CreatureStruct netID is zero"); return null; }
            // A prefab without a starting weapon still gets an alterant rebuild, so its stats are
            // built even without a weapon.
            if (!creaturePrefab.spawnStartingWeapon) 
            {
                QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
                return null; 
            }

            // The class comes from the creature prefab, and this local hides the characterClass
            // field.
            CharacterClass characterClass = creaturePrefab.characterClass;

            Weapon startingWeapon = characterClass.startingWeapon;
            Element startingElement = characterClass.startingWeaponElement;
            RarityTierComboID startingRarityTierComboID = RarityTierComboID.Tier1_Rarity1;

            WeaponStruct weaponStruct = startingWeapon.NewWeaponStruct(startingWeapon.profile.GetRandomNameIndex(startingElement, startingRarityTierComboID, game.seedFactory_generic), db.rarityTierCombos[startingRarityTierComboID], startingElement, 1);
            // A non-zero forced netID reuses an ID given from outside; otherwise a new Master
            // netID is created.
            if (forceExistingWeaponNetID.ushortValue > 0) { weaponStruct.AssignExistingNetID(parentNetIDDatabase, forceExistingWeaponNetID); }
            else { weaponStruct.AssignNewNetID(parentNetIDDatabase, NetIDType.Master); }

            parentNetIDDatabase.InsertInventoryItemStruct(weaponStruct);
            weaponStruct.parentInventoryNetID = this.netID;

            // --------------------

            bool equip = true;
            bool transferringFromOtherCreature = false;
            // Equipping makes it the main item, and a live creature also holds it and, online,
            // sends the equip message.
            AcquireOrEquipInventoryItemStruct(weaponStruct, equip, transferringFromOtherCreature);
            return weaponStruct;
        }

        #region --------------------
        // ## Skills
        #endregion - - - - - - - - - - - - - - - - - - - -

        public Skill LearnOrUpgradeSkill(SkillID skillID)
        {
            // Upgrading an existing skill is always allowed. A new skill is refused with null once
            // 30 skills are known, and nothing else changes in that case. Either way the skill
            // gets one point, and alterants and the local player's skill menu are refreshed.
            Skill skill;
            if (skills.ContainsKey(skillID))
            {
                skill = skills[skillID];
            }
            else
            {	                
                if(skills.Count >= MaximumSkills)
                {
                    return null;
                }

                skill = db.GetSkillByID(skillID).NewSkill();
                skills.Add(skillID, skill);
            }
                    
            // A new skill is added before its first point, so one call both learns it and invests
            // the first point.
            skill.InvestPoint();

            QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);

            PlayerStruct parentPlayerStruct = ParentPlayerStruct;
            // The skills menu is marked dirty only when a local Player exists for the parent
            // player struct.
            if(parentPlayerStruct != null && parentPlayerStruct.player)
            {
                game.category_inventory_skills.isDirty = true;
            }

            return skill;
        }

        #region --------------------
        // ## Runtime Calculations
        #endregion - - - - - - - - - - - - - - - - - - - -

        public uint MaxHealth { get { return alterantTracker.maxHealth; } }
        public float MovementSpeedAdjustmentFromAlterants { get { return alterantTracker.coreAttribute_movementSpeed.movementSpeedAdjustment; } }
        public uint AttackPower { get { return alterantTracker.CombinedAttackPower; } }
        /// <summary>
        /// Looks up the main item by netID in the parent database on each call.
        /// </summary>
        public InventoryItemStruct MainItemStruct { get { return parentNetIDDatabase.GetInventoryItemStruct(inventoryStruct.currentMainItemNetID); } }
        /// <summary>
        /// Null when there is no shield or the item found is not a shield.
        /// </summary>
        public ShieldStruct CurrentShieldStruct { get { return parentNetIDDatabase.GetInventoryItemStruct(inventoryStruct.currentShieldNetID)?.ThisShieldStruct; } }
        public WeaponStruct CurrentWeaponStruct { get { return MainItemStruct?.ThisWeaponStruct; } }

        /// <summary>
        /// Adds an item to the inventory if it is not there yet, then optionally equips it. An item
        /// that is already owned skips acquisition, so this one call also equips owned items. Items
        /// reserved for another player are refused, and a reservation matching this creature's
        /// player is cleared.
        /// </summary>
        public void AcquireOrEquipInventoryItemStruct(InventoryItemStruct itemStruct, bool equip = false, bool transferringFromOtherCreature = false)
        {
            // Check netID
            if (itemStruct.netID.ushortValue == 0) { Debug.LogError("ERROR: Can't equip itemStruct because its itemStruct.netID is 0"); return; }

            // Verify reservation belongs to player
            NetID reservedForPlayerNetID = itemStruct.reservedForPlayerNetID;
            if (reservedForPlayerNetID.ushortValue > 0)
            {
                if (parentPlayerNetID != reservedForPlayerNetID)
                {
                    Debug.LogError("ERROR: CAN'T EQUIP OR ACQUIRE ITEM STRUCT BECAUSE RESERVATION BELONGS TO SOMEONE ELSE");
                    return;
                }
                else
                {
                    itemStruct.reservedForPlayerNetID = NetID.zero;
                }
            }

            // Get Inventory
            List<NetID> itemNetIDs = inventoryStruct.ItemNetIDs_Readonly;
            // Contains on the inventory's netID list decides whether acquisition runs at all.
            if (!itemNetIDs.Contains(itemStruct.netID))
            {
                bool insertIntoInventory = true;
                bool addedToConsumableVessels = false;
                bool addedToRuneInventory = false;
                bool addedToPotionInventory = false;

                // Increment quantity if item already exists.
                if (itemStruct is SimpleItemStruct)
                {
                    SimpleItemStruct existingStruct;

                    // Potions stack by intensity and extension, other simple items by item ID. A
                    // match raises the existing stack by one when it uses quantity, and the new
                    // struct is not inserted.
                    if (itemStruct.IsPotion)
                    {
                        addedToPotionInventory = true;

                        VesselStruct vesselStruct = itemStruct.ThisSimpleItemStruct.vesselStruct;
                        existingStruct = inventoryStruct.GetPotionStruct(vesselStruct.intensity, vesselStruct.extensionID, parentNetIDDatabase);
                    }
                    else
                    {
                        existingStruct = inventoryStruct.GetSimpleItemStructWithItemID(itemStruct.itemID, parentNetIDDatabase);
                    }

                    if (existingStruct != null)
                    {
                        insertIntoInventory = false;
                        if (existingStruct.UsesQuantity)
                        {
                            existingStruct.Quantity++;
                            existingStruct.OnAcquiredByCreatureStruct(this);
                        }

                        addedToConsumableVessels = true;
                    }
                }

                // Add
                if (insertIntoInventory)
                {
                    // A potion coming from another creature is not moved. Both flags are plain
                    // bools, so the non-short-circuit & gives the same result as &&.
                    if (itemStruct.IsPotion & transferringFromOtherCreature) // We don't let items change parents, so we want to make a copy.
                    {
                        InventoryItemStruct copiedPotionStruct = itemStruct.CreateCopy();
                        // The copy is detached from the source's owner, buyback and reservation
                        // data. It then gets a new netID of the same type, goes into the source's
                        // database with quantity 1, and replaces itemStruct for the rest of this
                        // method.
                        copiedPotionStruct.netID.ushortValue = 0; // wipe netID
                        copiedPotionStruct.parentInventoryNetID = NetID.zero;
                        copiedPotionStruct.previousOwnerCreatureNetIDForBuyback = NetID.zero;
                        copiedPotionStruct.reservedForPlayerNetID = NetID.zero;
                        copiedPotionStruct.AssignNewNetID(itemStruct.parentNetIDDatabase, itemStruct.netID.netIDType);
                        itemStruct.parentNetIDDatabase.InsertInventoryItemStruct(copiedPotionStruct);
                        copiedPotionStruct.ThisSimpleItemStruct.Quantity = 1;

                        itemStruct = copiedPotionStruct;
                    }

                    // The parent inventory is set once the item joins the inventory.
                    inventoryStruct.InsertItemNetID(itemStruct);
                    itemStruct.parentInventoryNetID = this.netID;

                    if (itemStruct is SimpleItemStruct)
                    {
                        SimpleItemStruct simpleItemStruct = itemStruct.ThisSimpleItemStruct;
                        if (simpleItemStruct.IsRune)
                        {
                            simpleItemStruct.OnAcquiredByCreatureStruct(this);
                            addedToRuneInventory = true;
                        }
                        else if (simpleItemStruct.IsPotion)
                        {
                            // Simple items that are not runes start with quantity 1 when they
                            // arrive with zero.
                            if(simpleItemStruct.Quantity == 0)
                            {
                                simpleItemStruct.Quantity = 1;
                            }

                            simpleItemStruct.OnAcquiredByCreatureStruct(this);
                            addedToPotionInventory = true;
                        }
                        else
                        {
                            if(simpleItemStruct.Quantity == 0)
                            {
                                simpleItemStruct.Quantity = 1;
                            }

                            simpleItemStruct.OnAcquiredByCreatureStruct(this);
                            addedToConsumableVessels = true;
                        }
                    }
                    else if (itemStruct is WeaponStruct)
                    {
                        // Only weapons and shields acquired by a live player creature are reported
                        // to the account.
                        if(creature && creature.player)
                        {
                            game.account.OnAcquiredWeapon((WeaponStruct)itemStruct);
                        }
                    }
                    else if (itemStruct is ShieldStruct)
                    {
                        if (creature && creature.player)
                        {
                            game.account.OnAcquiredShield((ShieldStruct)itemStruct);
                        }
                    }
                }

                // UI
                if(creature && creature.player)
                {
                    // One inventory category is marked dirty, chosen in the order weapon, shield,
                    // other items, runes, potions.
                    if (itemStruct is WeaponStruct) { game.category_inventoryWeapons.isDirty = true; }
                    else if (itemStruct is ShieldStruct) { game.category_inventory_shields.isDirty = true; }
                    else if (addedToConsumableVessels) { game.category_inventory_otherItems.isDirty = true; }
                    else if (addedToRuneInventory) { game.category_inventory_runes.isDirty = true; }
                    else if (addedToPotionInventory) { game.category_inventory_potions.isDirty = true; }
                }
            }

            // Equip if needed
            if (equip)
            {
                // Only weapons and shields can be equipped; other items log an error, but the
                // rebuild below is still queued.
                if (itemStruct is WeaponStruct)
                {
                    inventoryStruct.currentMainItemNetID = itemStruct.netID;
                }
                else if (itemStruct is ShieldStruct)
                {
                    inventoryStruct.currentShieldNetID = itemStruct.netID;
                }
                else { Debug.LogError("ERROR: itemStruct does not have a case here"); }

                QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);

                // Make the creature physically hold the item
                if (creature && itemStruct.ThisSimpleItemStruct == null)
                {
                    creature.InstantiateAndHoldInventoryItemFromItemStruct(itemStruct);

                    // Online, a player creature's equip is sent to the server.
                    if (device.IsOnline && creature.player)
                    {
                        NetworkStruct_NetID_NetID networkStruct = new NetworkStruct_NetID_NetID(netID, itemStruct.netID);
                        network.message_makeCreatureEquipItem.SendToServer(networkStruct);
                    }
                }
            }
        }

        #region --------------------
        // ## Player/Kitten + Death
        #endregion - - - - - - - - - - - - - - - - - - - -

        public bool BelongsToAPlayer { get { return parentPlayerNetID.ushortValue > 0; } }

        /// <summary>
        /// Kittens never drop a soul, and other creatures drop one only when spawned as Regular.
        /// CanDropGoldOnDeath uses the same rule.
        /// </summary>
        public bool ShouldSpawnSoulOnDeath
        {
            get
            {
                if(creatureBodyPrefab.IsKitten) { return false; }
                return spawnType == CreatureSpawnType.Regular;
            }
        }

        public bool CanDropGoldOnDeath { get { return ShouldSpawnSoulOnDeath; } }

        #region --------------------
        // ## Creature Gibs
        #endregion - - - - - - - - - - - - - - - - - - - -

        public bool WillDropAnImportantGibOnDeath
        {
            // True when any gib to spawn is marked important; false when there are none.
            get 
            {
                if (gibIDsToSpawnOnDeath == null) { return false; }
                foreach(GibID gibID in gibIDsToSpawnOnDeath)
                {
                    if (gibID.IsImportant()) { return true; }
                }

                return false;
            }
        }

        public bool HasGibIDsToSpawnOnDeath { get { return gibIDsToSpawnOnDeath != null && gibIDsToSpawnOnDeath.Count > 0; } }
        public uint currentHealth { get { return _currentHealth; } set { _currentHealth = value; } }
        /// <summary>Returns name from netStruct if it can or the name from the player if it can't. Never returns null</summary>
        public string Name
        {
            // For player creatures, the name override comes first, then the player struct's name,
            // then a placeholder. Non-player creatures use the prefab's name, or a placeholder
            // without a prefab.
            get
            {
                if (BelongsToAPlayer)
                {
                    if(Has.Length(name)) { return name; }

                    string playerName = ParentPlayerStruct.Name;
                    if (Has.Length(playerName)) { return playerName; }
                    else { return "<Player.Name>"; }
                }
                else if (!creaturePrefab) { return "<Creature.Name>"; }

                return creaturePrefab.Name;
            }
            set { name = value; }
        }
        public byte TotalSoulGroups { get { return soulGroups; } }

        public bool HasJournal { get { return journal != null; } }
        /// <summary>
        /// Creates an empty journal on first read. Code that only wants to check for one must use
        /// HasJournal.
        /// </summary>
        public Journal Journal { get { if (!HasJournal) { journal = new Journal(this); } return journal; } }

        public NetID RoomObjectNetIDToWarpToUponLoad { get { return _roomObjectNetIDToWarpToUponLoad; } set { _roomObjectNetIDToWarpToUponLoad = value; } }

        /// <summary>
        /// A creature counts as a Zaerie when its body prefab has a Zaerie corpse. This decides the
        /// hit bounce, the rotation sync and whether rigidbody values are saved.
        /// </summary>
        public bool IsZaerie { get { return creatureBodyPrefab.zaerieCorpse != null; } }

        public bool UsesRigidbodyRotation { get { return IsZaerie; } }
        public bool UsesRigidbodyAngularVelocity { get { return IsZaerie; } }
        public List<Reward> Rewards { get { return rewards; } }
        /// <summary>
        /// Stores the reward and queues an alterant rebuild. A reward that raises max health sets
        /// the filter to fill current health up to the new maximum.
        /// </summary>
        public void ReceiveReward(Reward reward) 
        { 
            rewards.Add(reward);
            AlterantRebuildFilter alterantRebuildFilter = default(AlterantRebuildFilter);
            if (reward.MaxHealthIncrease > 0) { alterantRebuildFilter.makeCurrentHealthEqualMaxHealth = true; }
            QueueAlterantsForRebuilding(alterantRebuildFilter);
        }

        #region --------------------
        // ## Removing ItemStructs
        #endregion - - - - - - - - - - - - - - - - - - - -

        public void RemoveAllItemStructsFromInventoryAndNetIDDatabase(bool removeBuybackItems)
        {
            // Removes inventory items with destroyItem false, so the item structs are kept.
            List<NetID> allNetIDs = inventoryStruct.ItemNetIDs_Readonly;
            if (allNetIDs.Count == 0) { return; }

            if (removeBuybackItems)
            {
                // The loop ends only as RemoveItemNetID shrinks the list that ItemNetIDs_Readonly
                // returned, taking from the end each time.
                while (allNetIDs.Count > 0)
                {
                    NetID netID = allNetIDs[allNetIDs.Count - 1];
                    bool destroyItem = false;
                    bool isForBuyback = true;
                    inventoryStruct.RemoveItemNetID(netID, this, destroyItem, isForBuyback);
                }
            }
            else
            {
                // Items not marked for buyback are collected first, because removing them while
                // looping over the live list would change it during the loop. Items that cannot be
                // found in the database count as not for buyback.
                List<NetID> netIDsThatAreNotForBuyback = new List<NetID>();

                foreach (NetID netID in allNetIDs)
                {
                    InventoryItemStruct itemStruct = parentNetIDDatabase.GetInventoryItemStruct(netID);
                    if (itemStruct == null || itemStruct.previousOwnerCreatureNetIDForBuyback.ushortValue == 0)
                    {
                        netIDsThatAreNotForBuyback.Add(netID);
                    }
                }

                foreach (NetID netID in netIDsThatAreNotForBuyback)
                {
                    bool destroyItem = false;
                    bool isForBuyback = true;
                    inventoryStruct.RemoveItemNetID(netID, this, destroyItem, isForBuyback);
                }
            }
        }

        public List<WeaponStruct> WeaponStructs { get { return inventoryStruct.GetWeaponStructs(parentNetIDDatabase); } }
        public List<ShieldStruct> ShieldStructs { get { return inventoryStruct.GetShieldStructs(parentNetIDDatabase); } }

        public PlayerStruct ParentPlayerStruct
        {
            get
            {
                // Null for non-player creatures; otherwise the player struct is looked up by netID
                // each time.
                if (!BelongsToAPlayer) { return null; }
                return parentNetIDDatabase.GetPlayerStruct(parentPlayerNetID);
            }
        }

        public bool IsHoldingTemporaryItem { get { return currentTemporaryItemPrefab != null; } }

        /// <summary>
        /// Damage from a pinwheel starts a 1.3-second cooldown in ReceiveDamage; until it runs out
        /// this is false.
        /// </summary>
        public bool CanReceivePinwheelDamage { get { return pinwheelDamageCooldownTimer.IsDone; } }
        public Player Player
        {
            get
            {
                PlayerStruct playerStruct = ParentPlayerStruct;
                if (playerStruct != null) { return playerStruct.player; }
                return null;
            }
        }

        public CreatureBody Body
        {
            get
            {
                if (!creature) { return null; }
                return creature.body;
            }
        }

        /// <summary>
        /// Clears the temporary item. A live creature also resets a local player's attack flags,
        /// returns the item object to its pool, and shows the main item again when asked.
        /// </summary>
        public void UnassignTemporaryItem(bool showMainItem)
        {
            currentTemporaryItemPrefab = null;

            if(creature)
            {
                TemporaryItem temporaryItem = creature.instantiatedTemporaryItem;
                if (temporaryItem)
                {
                    Player player = creature.player;
                    if (player)
                    {
                        player.attack.SetBoolsToFalse();
                    }

                    temporaryItem.ReturnTemporaryItemToPool();
                    creature.instantiatedTemporaryItem = null;
                }

                if (showMainItem) { creature.ShowMainItem(); }
            }
        }

        /// <summary>
        /// Zero health is the only dead state; see the 1 hp hold in AlterCurrentHealthViaDamage for
        /// online creatures.
        /// </summary>
        public bool IsAlive { get { return currentHealth != 0; } }
        public bool IsMissingHealth { get { return currentHealth < MaxHealth; } }
        public bool HasFullHealth { get { return !IsMissingHealth; } }

        /// <summary>
        /// Drinks the health potion that wastes the least healing. A full-health creature gets a
        /// warning and nothing happens. A live creature also needs at least one charge and a state
        /// that allows item use. Without a live creature those two checks are skipped.
        /// </summary>
        public void ConsumeBestAvailableVessel()
        {
            if (HasFullHealth)
            {
                game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("Potion_Warning_HealthAlreadyFull"));
                return;
            }

            if (creature)
            {
                if (inventoryStruct.GetTotalAvailableHealthPotions(parentNetIDDatabase) < 1)
                {
                    game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("Potion_NoPotionChargesAvailable"));
                    return;
                }
                else if (!creature.CurrentState.canUseItem)
                {
                    game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("Potion_CantUsePotionsRightNow"));
                    return;
                }
            }

            List<SimpleItemStruct> itemStructs = inventoryStruct.GetHealthPotionStructs(parentNetIDDatabase);
            SimpleItemStruct bestItemStruct = null;

            // A single potion is used as it is, with no scoring.
            if(itemStructs.Count == 1)
            {
                bestItemStruct = itemStructs[0];
            }
            else
            {
                // Health is known to be below MaxHealth here, so this subtraction cannot wrap.
                uint missingHealth = MaxHealth - currentHealth;

                uint bestItemStructHealingValue = 0;
                uint bestItemStructWasteOfHealing = 0;
                bool bestItemStructIsExtended = false;

                // The first potion becomes the starting best. Waste is healing beyond missing
                // health: missing 40, a 50-point potion wastes 10 and a 30-point one wastes 0.
                foreach (SimpleItemStruct itemStruct in itemStructs)
                {
                    if(bestItemStruct == null)
                    {
                        bestItemStruct = itemStruct;

                        bestItemStructHealingValue = bestItemStruct.vesselStruct.HealingValue;
                        bestItemStructWasteOfHealing = bestItemStructHealingValue <= missingHealth ? 0 : bestItemStructHealingValue - missingHealth;
                        bestItemStructIsExtended = (ushort)itemStruct.vesselStruct.extensionID != 0;
                    }
                    else
                    {
                        uint thisItemStructHealingValue = itemStruct.vesselStruct.HealingValue;
		                uint thisItemStructWasteOfHealing = thisItemStructHealingValue <= missingHealth ? 0u : thisItemStructHealingValue - missingHealth;

                        bool bestWasChanged = false;

                        // Lower waste wins. All potions that fit within missing health tie at zero
                        // waste, so the earliest stays chosen, not the strongest.
                        if(thisItemStructWasteOfHealing < bestItemStructWasteOfHealing)
                        {
                            bestWasChanged = true;
                        }
                        else if(thisItemStructWasteOfHealing == bestItemStructWasteOfHealing) // tiebreaker: choose extended
                        { 
                            // On equal waste, an extended potion replaces a plain one, but never
                            // another extended one.
                            if(!bestItemStructIsExtended && (ushort)itemStruct.vesselStruct.extensionID != 0)
                            {
                                bestWasChanged = true;
                            }
                        }

                        if(bestWasChanged)
                        {
                            bestItemStruct = itemStruct;

                            bestItemStructHealingValue = thisItemStructHealingValue;
                            bestItemStructWasteOfHealing = thisItemStructWasteOfHealing;
                            bestItemStructIsExtended = (ushort)bestItemStruct.vesselStruct.extensionID != 0;
                        }
                    }
                }
            }

            // With no potions found, nothing is consumed.
            bestItemStruct?.ConsumeVessel();
        }

        public int TotalAvailableHealthPotions { get { return inventoryStruct.GetTotalAvailableHealthPotions(parentNetIDDatabase); } }

        /// <summary>
        /// True for every creature without a parent player, including kittens and merchants; it is
        /// the opposite of BelongsToAPlayer.
        /// </summary>
        public bool IsEnemyOrMinion { get { return parentPlayerNetID.ushortValue == 0; } }
    }
}
