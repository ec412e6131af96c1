/*
 * Defines one achievement task as a flat record of its target count and the filters an event must
 * pass, and builds the fixed catalogue into the shared Database. RebuildTasksForDatabase empties
 * every task collection, then calls AddTask once per task. AddTask stores each task by id and in
 * catalogue order, and files it in indexes keyed by inventory item, by room number, by character
 * body and by task type. The Process methods in Task_ProgressEvents.cs test events against these
 * filters, and OnTaskCompleted walks the ordered list and looks tasks up by id, so the rebuild
 * must run before any of them.
 */
using System;
using System.Collections.Generic;





namespace Tallowmere2
{
    public partial class Task : TallowClass
    {
        /// <summary>
        /// The catalogue fields below are filled by the constructor from RebuildTasksForDatabase,
        /// and the Header attribute only groups them in the Unity inspector. A required* field left
        /// at its Null value turns that filter off in the Process methods that test for Null, so a
        /// weapon unlock with ElementID.Null counts kills of any element.
        /// </summary>
        [UnityEngine.Header("Task")]
        public TaskID id;
        public string steamAchievementApiName;
        /// <summary>
        /// In the catalogue a stat name is given exactly for the tasks whose maxValue is above 1,
        /// the ones UsesProgressBar reports, and is null for every one-step task.
        /// </summary>
        public string steamStatApiName;
        public TaskType taskType;
        /// <summary>
        /// Progress count at which the task is complete. IncreaseProgress stops advancing once the
        /// saved value reaches it, and IsCompleted compares against it. Every catalogue entry uses
        /// 1 or more.
        /// </summary>
        public int maxValue;
        public InventoryItemID requiredInventoryItemID;
        public ElementID requiredElementID;
        public CreatureBodyID requiredCreatureBodyID;
        /// <summary>
        /// Read two ways. ProcessKill treats it as a floor, so the current room must be at least
        /// this. ProcessOnReachedRoom requires the room reached to equal it, and AddTask uses it as
        /// the room key for ReachRoom tasks. As a UInt16 it ranges from 0 to 65535, and 0 removes
        /// the kill floor.
        /// </summary>
        public UInt16 minRoomNumber;
        /// <summary>
        /// ProcessOnReachedRoom and ProcessGameOver compare this with the game's mode only when it
        /// is not Null. Both revive handlers compare it directly, so revive tasks must carry a
        /// concrete mode.
        /// </summary>
        public GameSetupMode requiredGameSetupMode;
        public RarityID requiredRarityID;
        public ItemTierID requiredItemTierID;

        /// <summary>
        /// Runtime state rather than catalogue data; the constructor leaves it at its default of
        /// false.
        /// </summary>
        [UnityEngine.Header("Assigned @ Runtime")]
        public bool hasBeenFullyUploadedThisSession;

        /// <summary>
        /// Weapon unlock tiers pair a kill count with a minimum room. Basic needs 100 kills from
        /// any room, poison 250 from room 10, lightning 500 from room 15 and arcane 750 from room
        /// 20. ProcessKill ignores kills made in a lower room, so UnlockWeapon_Axe_Poison advances
        /// only on poison axe kills in room 10 or later.
        /// </summary>
        const Int32 WeaponUnlockValue_Basic = 100;
        const Int32 WeaponUnlockValue_Poison = 250;
        const Int32 WeaponUnlockValue_Lightning = 500;
        const Int32 WeaponUnlockValue_Arcane = 750;
        const Int32 WeaponUnlockMinRoom_Basic = 0;
        const Int32 WeaponUnlockMinRoom_Poison = 10;
        const Int32 WeaponUnlockMinRoom_Lightning = 15;
        const Int32 WeaponUnlockMinRoom_Arcane = 20;
        /// <summary>
        /// A target of 1 makes a task complete on its first qualifying event, and UsesProgressBar
        /// reports false for it.
        /// </summary>
        const Int32 ReachRoomValue = 1;
        const Int32 SuicideValue = 1;
        /// <summary>
        /// Used as maxValue by the three per-mode GameOver tasks, so each completes after 50
        /// counted game overs in its mode. OneThousandDeathsValue sets the target of the mode-free
        /// total task.
        /// </summary>
        const Int32 FiftyDeathsValue = 50;
        const Int32 OneThousandDeathsValue = 1000;
        const Int32 AcquireLootValue = 1;
        const Int32 OneOffValue = 1;
        const Int32 GenericKillValue = 100;
        /// <summary>
        /// The same target of 25 serves both reviving a teammate and being revived.
        /// </summary>
        const Int32 ReviveValue = 25;
        /// <summary>
        /// ShieldMastery completes once its saved value reaches 1000.
        /// </summary>
        const Int32 ShieldBlockValue = 1000;
        /// <summary>
        /// Character unlocks count 100 kills of the matching enemy body, from room 10 onwards.
        /// </summary>
        const Int32 CharacterUnlockValue = 100;
        const Int32 CharacterUnlockMinRoom = 10;





        /// <summary>
        /// Copies every stored argument into its public field one to one. It registers nothing, so
        /// a Task built here is invisible to the Database until AddTask files it.
        /// </summary>
        public Task (TaskID newID,
                     string newSteamAchievementApiName,
                     string newSteamStatApiName,
                     string newCloudOnceInternalName,
                     TaskType newType,
                     int newMaxValue,
                     InventoryItemID newRelatedInventoryItemID,
                     ElementID newRelatedElementID,
                     CreatureBodyID newRelatedCreatureBodyID,
                     ushort newMinRoomNumber,
                     GameSetupMode newGameSetupMode,
                     RarityID newRarityID,
                     ItemTierID newItemTierID)
        {
            id = newID;
            steamAchievementApiName = newSteamAchievementApiName;
            steamStatApiName = newSteamStatApiName;
            taskType = newType;
            maxValue = newMaxValue;
            requiredInventoryItemID = newRelatedInventoryItemID;
            requiredElementID = newRelatedElementID;
            requiredCreatureBodyID = newRelatedCreatureBodyID;
            minRoomNumber = newMinRoomNumber;
            requiredGameSetupMode = newGameSetupMode;
            requiredRarityID = newRarityID;
            requiredItemTierID = newItemTierID;
        }



        /// <summary>
        /// Rebuilds the whole catalogue from scratch. Every collection is cleared first because
        /// dict_tasks.Add and dict_unlockCharacter_relatedTasks.Add throw on a key already present,
        /// and the lists would otherwise gain duplicates. With the clears, repeated calls give the
        /// same contents. Tasks enter list_tasks in the order of the calls below.
        /// </summary>
        public static void RebuildTasksForDatabase (Database db)
        {
            // Reset task dictionaries.
            db.dict_tasks.Clear();
            db.list_tasks.Clear();
            db.dict_inventoryItemIDs_relatedTasks.Clear();
            db.dict_roomNumbers_relatedTasks.Clear();
            db.list_gameOver_relatedTasks.Clear();
            db.list_acquiredWeapon_relatedTasks.Clear();
            db.list_acquiredShield_relatedTasks.Clear();
            db.list_revival_relatedTasks.Clear();
            db.list_shieldBlock_relatedTasks.Clear();
            // These ten clears match the ten collections that AddTask fills. A new index added to
            // AddTask needs its own Clear here, or a rebuild keeps stale tasks in it.
            db.dict_unlockCharacter_relatedTasks.Clear();

            Dictionary<TaskID, string> cloudOnceInternalNames = null;


            //-------------------------
            // Task list.
            //-------------------------
            AddTask (db, cloudOnceInternalNames, TaskID.ShieldMastery, "ShieldMastery", "HitsBlocked", TaskType.BlockIncomingDamage, ShieldBlockValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // One-off tasks have no item and no filters, so AddTask stores them only in dict_tasks
            // and list_tasks. ProcessOneOff advances them on its first call.
            AddTask (db, cloudOnceInternalNames, TaskID.OneOff_HealFromLadyT, "OneOff_HealFromLadyT", null, TaskType.OneOff, OneOffValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.OneOff_Rescue9Kittens, "OneOff_Rescue9Kittens", null, TaskType.OneOff, OneOffValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // Weapon unlocks are filed under their item in dict_inventoryItemIDs_relatedTasks and
            // in no type index. Each axe element has its own task. A fire axe kill in room 5
            // advances only UnlockWeapon_Axe_Fire, since the poison, lightning and arcane tasks
            // fail the element test or their room floor in ProcessKill.
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Axe_Fire, "UnlockWeapon_Axe_Fire", "KillsForWeaponUnlocking_Axe_Fire", TaskType.UnlockWeapon, WeaponUnlockValue_Basic, InventoryItemID.Weapon_Axe, ElementID.Fire, CreatureBodyID.Null, WeaponUnlockMinRoom_Basic, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Axe_Poison, "UnlockWeapon_Axe_Poison", "KillsForWeaponUnlocking_Axe_Poison", TaskType.UnlockWeapon, WeaponUnlockValue_Poison, InventoryItemID.Weapon_Axe, ElementID.Poison, CreatureBodyID.Null, WeaponUnlockMinRoom_Poison, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Axe_Lightning, "UnlockWeapon_Axe_Lightning", "KillsForWeaponUnlocking_Axe_Lightning", TaskType.UnlockWeapon, WeaponUnlockValue_Lightning, InventoryItemID.Weapon_Axe, ElementID.Lightning, CreatureBodyID.Null, WeaponUnlockMinRoom_Lightning, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Axe_Arcane, "UnlockWeapon_Axe_Arcane", "KillsForWeaponUnlocking_Axe_Arcane", TaskType.UnlockWeapon, WeaponUnlockValue_Arcane, InventoryItemID.Weapon_Axe, ElementID.Arcane, CreatureBodyID.Null, WeaponUnlockMinRoom_Arcane, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // ElementID.Null switches the element test off, so every scythe kill counts, whatever
            // element it carried.
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Scythe, "UnlockWeapon_Scythe", "KillsForWeaponUnlocking_Scythe", TaskType.UnlockWeapon, WeaponUnlockValue_Basic, InventoryItemID.Weapon_Scythe, ElementID.Null, CreatureBodyID.Null, WeaponUnlockMinRoom_Basic, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Katana, "UnlockWeapon_Katana", "KillsForWeaponUnlocking_Katana", TaskType.UnlockWeapon, WeaponUnlockValue_Basic, InventoryItemID.Weapon_Katana, ElementID.Null, CreatureBodyID.Null, WeaponUnlockMinRoom_Basic, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Flail, "UnlockWeapon_Flail", "KillsForWeaponUnlocking_Flail", TaskType.UnlockWeapon, WeaponUnlockValue_Basic, InventoryItemID.Weapon_Flail, ElementID.Null, CreatureBodyID.Null, WeaponUnlockMinRoom_Basic, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Grenades, "UnlockWeapon_Grenades", "KillsForWeaponUnlocking_Grenade", TaskType.UnlockWeapon, WeaponUnlockValue_Basic, InventoryItemID.Weapon_Grenade, ElementID.Null, CreatureBodyID.Null, WeaponUnlockMinRoom_Basic, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Grenades_Poison, "UnlockWeapon_Grenades_Poison", "KillsForWeaponUnlocking_Grenade_Poison", TaskType.UnlockWeapon, WeaponUnlockValue_Poison, InventoryItemID.Weapon_Grenade, ElementID.Poison, CreatureBodyID.Null, WeaponUnlockMinRoom_Poison, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Grenades_Lightning, "UnlockWeapon_Grenades_Lightning", "KillsForWeaponUnlocking_Grenade_Lightning", TaskType.UnlockWeapon, WeaponUnlockValue_Lightning, InventoryItemID.Weapon_Grenade, ElementID.Lightning, CreatureBodyID.Null, WeaponUnlockMinRoom_Lightning, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // The lightning orb takes the lightning kill count but the basic room floor, so its
            // kills count from room 0.
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_LightningOrb, "UnlockWeapon_LightningOrb", "KillsForWeaponUnlocking_LightningOrb", TaskType.UnlockWeapon, WeaponUnlockValue_Lightning, InventoryItemID.Weapon_LightningOrb, ElementID.Null, CreatureBodyID.Null, WeaponUnlockMinRoom_Basic, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // The stun bomb needs the arcane count of 750 kills, also with no room floor.
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_StunBomb, "UnlockWeapon_StunBomb", "KillsForWeaponUnlocking_StunBomb", TaskType.UnlockWeapon, WeaponUnlockValue_Arcane, InventoryItemID.Weapon_StunBomb, ElementID.Null, CreatureBodyID.Null, WeaponUnlockMinRoom_Basic, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Boomerang, "UnlockWeapon_Boomerang", "KillsForWeaponUnlocking_Boomerang", TaskType.UnlockWeapon, WeaponUnlockValue_Basic, InventoryItemID.Weapon_Boomerang, ElementID.Null, CreatureBodyID.Null, WeaponUnlockMinRoom_Basic, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Boomerang_Poison, "UnlockWeapon_Boomerang_Poison", "KillsForWeaponUnlocking_Boomerang_Poison", TaskType.UnlockWeapon, WeaponUnlockValue_Poison, InventoryItemID.Weapon_Boomerang, ElementID.Poison, CreatureBodyID.Null, WeaponUnlockMinRoom_Poison, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Bow, "UnlockWeapon_Bow", "KillsForWeaponUnlocking_Bow", TaskType.UnlockWeapon, WeaponUnlockValue_Basic, InventoryItemID.Weapon_Bow, ElementID.Null, CreatureBodyID.Null, WeaponUnlockMinRoom_Basic, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Bow_Poison, "UnlockWeapon_Bow_Poison", "KillsForWeaponUnlocking_Bow_Poison", TaskType.UnlockWeapon, WeaponUnlockValue_Poison, InventoryItemID.Weapon_Bow, ElementID.Poison, CreatureBodyID.Null, WeaponUnlockMinRoom_Poison, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Bow_Arcane, "UnlockWeapon_Bow_Arcane", "KillsForWeaponUnlocking_Bow_Arcane", TaskType.UnlockWeapon, WeaponUnlockValue_Arcane, InventoryItemID.Weapon_Bow, ElementID.Arcane, CreatureBodyID.Null, WeaponUnlockMinRoom_Arcane, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // Fireball, PoisonBall and ArcaneBall share the elemental ball item. Fireball has no
            // element filter, so a poison ball kill in room 12 advances both Fireball and
            // PoisonBall. ArcaneBall rejects that kill on element and on its room-20 floor.
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_Fireball, "UnlockWeapon_Fireball", "KillsForWeaponUnlocking_Fireball", TaskType.UnlockWeapon, WeaponUnlockValue_Basic, InventoryItemID.Weapon_ElementalBall, ElementID.Null, CreatureBodyID.Null, WeaponUnlockMinRoom_Basic, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_PoisonBall, "UnlockWeapon_PoisonBall", "KillsForWeaponUnlocking_PoisonBall", TaskType.UnlockWeapon, WeaponUnlockValue_Poison, InventoryItemID.Weapon_ElementalBall, ElementID.Poison, CreatureBodyID.Null, WeaponUnlockMinRoom_Poison, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_ArcaneBall, "UnlockWeapon_ArcaneBall", "KillsForWeaponUnlocking_ArcaneBall", TaskType.UnlockWeapon, WeaponUnlockValue_Arcane, InventoryItemID.Weapon_ElementalBall, ElementID.Arcane, CreatureBodyID.Null, WeaponUnlockMinRoom_Arcane, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // The staff is split the same way: FireStaff counts staff kills of any element.
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_FireStaff, "UnlockWeapon_FireStaff", "KillsForWeaponUnlocking_FireStaff", TaskType.UnlockWeapon, WeaponUnlockValue_Basic, InventoryItemID.Weapon_ElementalStaff, ElementID.Null, CreatureBodyID.Null, WeaponUnlockMinRoom_Basic, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_PoisonStaff, "UnlockWeapon_PoisonStaff", "KillsForWeaponUnlocking_PoisonStaff", TaskType.UnlockWeapon, WeaponUnlockValue_Poison, InventoryItemID.Weapon_ElementalStaff, ElementID.Poison, CreatureBodyID.Null, WeaponUnlockMinRoom_Poison, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockWeapon_ArcaneStaff, "UnlockWeapon_ArcaneStaff", "KillsForWeaponUnlocking_ArcaneStaff", TaskType.UnlockWeapon, WeaponUnlockValue_Arcane, InventoryItemID.Weapon_ElementalStaff, ElementID.Arcane, CreatureBodyID.Null, WeaponUnlockMinRoom_Arcane, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // Character unlocks carry no item, so ProcessKill skips its item test. It compares the
            // killed enemy's body with requiredCreatureBodyID and counts kills from room 10.
            // AddTask also keys each unlock by that body in dict_unlockCharacter_relatedTasks,
            // which allows only one unlock task per body.
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockCharacter_BushidoGirl, "UnlockCharacter_BushidoGirl", "KillsForCharacterUnlocking_BushidoGirl", TaskType.UnlockCharacter, CharacterUnlockValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.BushidoGirl, CharacterUnlockMinRoom, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockCharacter_Bandit, "UnlockCharacter_Bandit", "KillsForCharacterUnlocking_Bandit", TaskType.UnlockCharacter, CharacterUnlockValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Bandit, CharacterUnlockMinRoom, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockCharacter_Goatlord, "UnlockCharacter_Goatlord", "KillsForCharacterUnlocking_Goatlord", TaskType.UnlockCharacter, CharacterUnlockValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.GoatLord, CharacterUnlockMinRoom, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockCharacter_Outlander, "UnlockCharacter_Outlander", "KillsForCharacterUnlocking_Outlander", TaskType.UnlockCharacter, CharacterUnlockValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Outlander, CharacterUnlockMinRoom, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockCharacter_Ghoul, "UnlockCharacter_Ghoul", "KillsForCharacterUnlocking_Ghoul", TaskType.UnlockCharacter, CharacterUnlockValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Ghoul, CharacterUnlockMinRoom, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.UnlockCharacter_Leaper, "UnlockCharacter_Leaper", "KillsForCharacterUnlocking_Leaper", TaskType.UnlockCharacter, CharacterUnlockValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Leaper2, CharacterUnlockMinRoom, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // GameOver tasks go into list_gameOver_relatedTasks. ProcessGameOver counts a game
            // over here only when the mode passed in equals the required mode, so this task
            // advances only in single player and reaches its target after 50.
            AddTask (db, cloudOnceInternalNames, TaskID.GameOver_100Deaths_Singleplayer, "GameOver_100Deaths_Singleplayer", "Deaths_Singleplayer", TaskType.GameOver, FiftyDeathsValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Singleplayer, RarityID.Null, ItemTierID.Null);
            // Reach-room tasks use minRoomNumber as an exact target. ProcessOnReachedRoom advances
            // this task only when room 10 itself is reached in single player, and one arrival is
            // enough. AddTask files it in dict_roomNumbers_relatedTasks under key 10, beside the
            // couch and online room-10 tasks.
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom10_Singleplayer, "ReachRoom10_Singleplayer", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 10, GameSetupMode.Singleplayer, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom20_Singleplayer, "ReachRoom20_Singleplayer", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 20, GameSetupMode.Singleplayer, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom30_Singleplayer, "ReachRoom30_Singleplayer", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 30, GameSetupMode.Singleplayer, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom40_Singleplayer, "ReachRoom40_Singleplayer", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 40, GameSetupMode.Singleplayer, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom50_Singleplayer, "ReachRoom50_Singleplayer", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 50, GameSetupMode.Singleplayer, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_Singleplayer, "ReachRoom60_Singleplayer", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 60, GameSetupMode.Singleplayer, RarityID.Null, ItemTierID.Null);
            // Revive tasks share list_revival_relatedTasks with BeRevived_Online.
            // ProcessRevivingTeammate compares the mode with no Null check, so this task counts
            // revives only in couch co-op, up to 25.
            AddTask (db, cloudOnceInternalNames, TaskID.RevivePlayers_CouchCoop, "RevivePlayers_CouchCoop", "ReviveAPlayer_CouchCoop", TaskType.ReviveTeammate, ReviveValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.CouchCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.GameOver_100Deaths_CouchCoop, "GameOver_100Deaths_CouchCoop", "Deaths_CouchCoop", TaskType.GameOver, FiftyDeathsValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.CouchCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom10_CouchCoop, "ReachRoom10_CouchCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 10, GameSetupMode.CouchCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom20_CouchCoop, "ReachRoom20_CouchCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 20, GameSetupMode.CouchCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom30_CouchCoop, "ReachRoom30_CouchCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 30, GameSetupMode.CouchCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom40_CouchCoop, "ReachRoom40_CouchCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 40, GameSetupMode.CouchCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom50_CouchCoop, "ReachRoom50_CouchCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 50, GameSetupMode.CouchCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_CouchCoop, "ReachRoom60_CouchCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 60, GameSetupMode.CouchCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.RevivePlayers_Online, "RevivePlayers_Online", "ReviveAPlayer_Online", TaskType.ReviveTeammate, ReviveValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.NetworkCoop, RarityID.Null, ItemTierID.Null);
            // Being revived is a separate type in the same revival list. Each revive handler
            // rejects the other type, so calling both handlers on every task in that list advances
            // only the matching ones.
            AddTask (db, cloudOnceInternalNames, TaskID.BeRevived_Online, "BeRevived_Online", "BeRevived_Online_Count", TaskType.BeRevivedByTeammate, ReviveValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.NetworkCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.GameOver_100Deaths_OnlineCoop, "GameOver_100Deaths_OnlineCoop", "Deaths_OnlineCoop", TaskType.GameOver, FiftyDeathsValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.NetworkCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom10_OnlineCoop, "ReachRoom10_OnlineCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 10, GameSetupMode.NetworkCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom20_OnlineCoop, "ReachRoom20_OnlineCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 20, GameSetupMode.NetworkCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom30_OnlineCoop, "ReachRoom30_OnlineCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 30, GameSetupMode.NetworkCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom40_OnlineCoop, "ReachRoom40_OnlineCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 40, GameSetupMode.NetworkCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom50_OnlineCoop, "ReachRoom50_OnlineCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 50, GameSetupMode.NetworkCoop, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_OnlineCoop, "ReachRoom60_OnlineCoop", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 60, GameSetupMode.NetworkCoop, RarityID.Null, ItemTierID.Null);
            // Rarity tasks leave the tier filter off. Weapon loot tasks go into
            // list_acquiredWeapon_relatedTasks and shield loot tasks into
            // list_acquiredShield_relatedTasks.
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Weapon_Rarity4, "AcquireLoot_Weapon_Rarity4", null, TaskType.AcquireLoot_Weapon, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Fabled, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Weapon_Rarity5, "AcquireLoot_Weapon_Rarity5", null, TaskType.AcquireLoot_Weapon, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Legendary, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Weapon_Rarity6, "AcquireLoot_Weapon_Rarity6", null, TaskType.AcquireLoot_Weapon, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Mythical, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Weapon_Rarity7, "AcquireLoot_Weapon_Rarity7", null, TaskType.AcquireLoot_Weapon, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Otherworldly, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Shield_Rarity4, "AcquireLoot_Shield_Rarity4", null, TaskType.AcquireLoot_Shield, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Fabled, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Shield_Rarity5, "AcquireLoot_Shield_Rarity5", null, TaskType.AcquireLoot_Shield, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Legendary, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Shield_Rarity6, "AcquireLoot_Shield_Rarity6", null, TaskType.AcquireLoot_Shield, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Mythical, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Shield_Rarity7, "AcquireLoot_Shield_Rarity7", null, TaskType.AcquireLoot_Shield, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Otherworldly, ItemTierID.Null);
            // Tier tasks leave the rarity filter off, so one weapon can satisfy two tasks. A
            // Legendary weapon of Diamonds tier advances both AcquireLoot_Weapon_Rarity5 and
            // AcquireLoot_Weapon_ItemTier3 in ProcessAcquiredWeapon.
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Weapon_ItemTier2, "AcquireLoot_Weapon_ItemTier2", null, TaskType.AcquireLoot_Weapon, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Skulls);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Weapon_ItemTier3, "AcquireLoot_Weapon_ItemTier3", null, TaskType.AcquireLoot_Weapon, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Diamonds);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Weapon_ItemTier4, "AcquireLoot_Weapon_ItemTier4", null, TaskType.AcquireLoot_Weapon, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Crowns);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Weapon_ItemTier5, "AcquireLoot_Weapon_ItemTier5", null, TaskType.AcquireLoot_Weapon, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Moons);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Shield_ItemTier2, "AcquireLoot_Shield_ItemTier2", null, TaskType.AcquireLoot_Shield, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Skulls);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Shield_ItemTier3, "AcquireLoot_Shield_ItemTier3", null, TaskType.AcquireLoot_Shield, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Diamonds);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Shield_ItemTier4, "AcquireLoot_Shield_ItemTier4", null, TaskType.AcquireLoot_Shield, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Crowns);
            AddTask (db, cloudOnceInternalNames, TaskID.AcquireLoot_Shield_ItemTier5, "AcquireLoot_Shield_ItemTier5", null, TaskType.AcquireLoot_Shield, AcquireLootValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Moons);
            // Suicide tasks name an item, so AddTask also files them under it. The grenade entry
            // in dict_inventoryItemIDs_relatedTasks ends up holding the three grenade unlocks and
            // Suicide_Grenade. Sharing that list does not cross-count: ProcessKill returns on the
            // Suicide type through its default branch, and ProcessSuicide ignores every other
            // type.
            AddTask (db, cloudOnceInternalNames, TaskID.Suicide_Grenade, "Suicide_Grenade", null, TaskType.Suicide, SuicideValue, InventoryItemID.Weapon_Grenade, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.Suicide_Fireball, "Suicide_Fireball", null, TaskType.Suicide, SuicideValue, InventoryItemID.Weapon_ElementalBall, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.Suicide_StunBomb, "Suicide_StunBomb", null, TaskType.Suicide, SuicideValue, InventoryItemID.Weapon_StunBomb, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.Suicide_LightningOrb, "Suicide_LightningOrb", null, TaskType.Suicide, SuicideValue, InventoryItemID.Weapon_LightningOrb, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // GenericKill passes ProcessKill's type switch untouched, so only the item test and a
            // room floor of 0 apply. Every kill whose last hit came from the key counts, up to
            // 100.
            AddTask (db, cloudOnceInternalNames, TaskID.GenericKill_Key, "GenericKill_Key", "KillsWithWeapon_Key", TaskType.GenericKill, GenericKillValue, InventoryItemID.Key, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // With no mode filter, ProcessGameOver counts every game over here. A single player
            // game over advances both this task and GameOver_100Deaths_Singleplayer.
            AddTask (db, cloudOnceInternalNames, TaskID.GameOver_1000Deaths, "GameOver_1000Deaths", "Deaths_Total", TaskType.GameOver, OneThousandDeathsValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // Character room-60 tasks set a body instead of a mode. Key 60 in
            // dict_roomNumbers_relatedTasks then holds 13 tasks: the three mode tasks and these
            // ten. ProcessOnReachedRoom checks the reaching player's body, so reaching room 60 as
            // Catbeast in single player advances both ReachRoom60_Singleplayer and
            // ReachRoom60_Catbeast.
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_Catbeast, "ReachRoom60_Catbeast", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Catbeast, 60, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_Bandit, "ReachRoom60_Bandit", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Bandit, 60, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_BushidoGirl, "ReachRoom60_BushidoGirl", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.BushidoGirl, 60, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_Ghoul, "ReachRoom60_Ghoul", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Ghoul, 60, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_Goatlord, "ReachRoom60_Goatlord", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.GoatLord, 60, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_Outlander, "ReachRoom60_Outlander", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Outlander, 60, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_CrescentWarrior, "ReachRoom60_CrescentWarrior", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.CrescentWarrior2, 60, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_RedMage, "ReachRoom60_RedMage", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.FireMage2, 60, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_Knight, "ReachRoom60_Knight", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.FlailKnight2, 60, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            AddTask (db, cloudOnceInternalNames, TaskID.ReachRoom60_Leaper, "ReachRoom60_Leaper", null, TaskType.ReachRoom, ReachRoomValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Leaper2, 60, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            // This task has no event of its own. OnTaskCompleted dispatches it once every
            // UnlockWeapon and UnlockCharacter task in list_tasks is complete. OnTaskCompleted
            // fetches it from dict_tasks by id, so removing this entry makes that lookup throw
            // KeyNotFoundException.
            AddTask (db, cloudOnceInternalNames, TaskID.OneOff_PrideAndAccomplishment, "PrideAndAccomplishment", null, TaskType.OneOff, OneOffValue, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
        }


        /// <summary>
        /// Builds one Task and registers it. dict_tasks.Add throws ArgumentException for a TaskID
        /// already present, so each id may appear only once per rebuild. Beyond the two id stores,
        /// a task can land in two indexes: its item entry when it names an item, and the single
        /// type index its TaskType selects.
        /// </summary>
        private static void AddTask (Database db, Dictionary<TaskID, string> cloudOnceInternalNames, TaskID id, string steamAchievementApiName, string steamStatApiName, TaskType taskType, int maxValue, InventoryItemID itemID, ElementID elementID, CreatureBodyID creatureBodyID, ushort minRoomNumber, GameSetupMode gameSetupMode, RarityID rarityID, ItemTierID itemTierID)
        {

            string cloudOnceInternalName = null;

            Task task = new Task (id, steamAchievementApiName, steamStatApiName, cloudOnceInternalName, taskType, maxValue, itemID, elementID, creatureBodyID, minRoomNumber, gameSetupMode, rarityID, itemTierID);
            // Both id stores are filled together, so dict_tasks and list_tasks always hold the
            // same tasks.
            db.dict_tasks.Add (id, task);
            db.list_tasks.Add (task);

            // The item index ignores type: weapon unlocks, suicides and the key kill task all name
            // an item and are filed here.
            if (itemID != InventoryItemID.Null) {
                Dictionary<InventoryItemID, List<Task>> dict = db.dict_inventoryItemIDs_relatedTasks;
                // Creates the list the first time an item is seen. Later tasks with the same item
                // append to it in catalogue order.
                if (dict.ContainsKey(itemID) == false) {
                    dict.Add (itemID, new List<Task>());
                }
                dict[itemID].Add (task);
            }

            // Only ReachRoom tasks are keyed by room, with minRoomNumber as the key. Kill tasks
            // that have a room floor are not filed here.
            if (taskType == TaskType.ReachRoom) {
                Dictionary<UInt16, List<Task>> dict = db.dict_roomNumbers_relatedTasks;
                if (dict.ContainsKey(minRoomNumber) == false) {
                    dict.Add (minRoomNumber, new List<Task>());
                }
                dict[minRoomNumber].Add (task);
            } else if (taskType == TaskType.GameOver) {
                db.list_gameOver_relatedTasks.Add (task);
            } else if (taskType == TaskType.AcquireLoot_Weapon) {
                db.list_acquiredWeapon_relatedTasks.Add (task);
            } else if (taskType == TaskType.AcquireLoot_Shield) {
                db.list_acquiredShield_relatedTasks.Add (task);
            } else if (taskType == TaskType.ReviveTeammate || taskType == TaskType.BeRevivedByTeammate) {
                db.list_revival_relatedTasks.Add (task);
            } else if (taskType == TaskType.BlockIncomingDamage) {
                db.list_shieldBlock_relatedTasks.Add (task);
            } else if (taskType == TaskType.UnlockCharacter) {
                db.dict_unlockCharacter_relatedTasks.Add (task.requiredCreatureBodyID, task);
            }
        }
    }
}
