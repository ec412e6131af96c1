/*
 * Builds a small Unity scene and checks how rewards and world events are rolled, applied and
 * serialised: room modifiers, world events and kitten shelves, offerings and their curses,
 * pedestals, treasure chests, demon statue reward sets and waypoints. EventsScene creates the App,
 * Device, Database, Database2 and Game components, runs the OnAwakes the tests depend on and sets
 * the static Global fields, so code that reads those fields sees this scene. Its helpers register
 * game modes, offerings, room object prefabs and rooms in the same tables the game reads. Each
 * test rolls from fresh seed factories to show that one seed gives one result, then copies the
 * data through NetDataWriter bytes or GameStruct.Bytes and checks the copy.
 */
using System.Collections.Generic;
using LiteNetLib.Utils;
using UnityEngine;
using Xunit;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// The parts of the scene that rewards and events read: App, Device, Database (with Database2)
    /// and Game, set as their OnAwakes set them, with the tables the static rebuilders fill.
    /// </summary>
    internal sealed class EventsScene
    {
        /// <summary>
        /// Each field is a component on its own GameObject, set once in the constructor.
        /// </summary>
        public readonly App app;
        public readonly Device device;
        public readonly Database db;
        public readonly Database2 db2;
        public readonly Game game;

        public EventsScene()
        {
            app = Add<App>("App");
            device = Add<Device>("Device");
            db = Add<Database>("Database");
            // Database2 is linked to the Database before anything reads it, so code that reaches
            // it through db.database2 finds this instance.
            db2 = db.database2 = Add<Database2>("Database2");
            game = Add<Game>("Game");
            // Only App and Device get their OnAwake called; the other components are used with the
            // state set directly in the tests.
            app.OnAwake();
            device.OnAwake();
            // Setting the statics last means they point at fully built components.
            Database.Global = db;
            Game.Global = game;
        }

        /// <summary>
        /// Every call makes a new GameObject, so two calls with the same name give two separate
        /// objects.
        /// </summary>
        public static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

        /// <summary>A game struct with the game mode and difficulty its bytes name, registered as the database registers them.</summary>
        public GameStruct NewGameStruct()
        {
            var gameMode = Add<GameMode>("GameMode");
            gameMode.id = (GameModeID)1;
            // The indexer assignment replaces any earlier entry for the same ID, so calling this
            // twice in one scene does not throw; the later objects win.
            db.dict_gameModes[gameMode.id] = gameMode;
            var difficulty = Add<DifficultyMode>("DifficultyMode");
            difficulty.id = (DifficultyModeID)1;
            db.dict_difficultyModes[difficulty.id] = difficulty;
            return new GameStruct { gameMode = gameMode, difficultyMode = difficulty };
        }

        /// <summary>
        /// An offering profile registered and grouped as Database.RebuildDatabase registers the
        /// children of its offering container.
        /// </summary>
        public OfferingProfile AddOfferingProfile(OfferingID id, bool isUnique)
        {
            var profile = Add<OfferingProfile>(id.ToString());
            profile.offeringID = id;
            profile.isUnique = isUnique;
            // Add throws on a repeated offering ID, so each ID can be registered once per scene.
            db.dict_offeringProfiles.Add(id, profile);
            OfferingID groupID = profile.GroupOfferingID;
            // The group is made when its first profile arrives and goes into both the dictionary
            // and the list, so the list keeps groups in the order they first appear.
            if (!db.dict_offeringGroups.ContainsKey(groupID))
            {
                db.dict_offeringGroups.Add(groupID, new OfferingGroup(groupID));
                db.list_offeringGroups.Add(db.dict_offeringGroups[groupID]);
            }
            db.dict_offeringGroups[groupID].offeringProfiles.Add(profile);
            return profile;
        }

        /// <summary>A room object prefab registered by its ID, as the database registers its room objects.</summary>
        public T AddRoomObjectPrefab<T>(DungeonRoomObjectID id) where T : DungeonRoomObject
        {
            var prefab = Add<T>(id.ToString());
            prefab.id = id;
            // Add throws if a prefab with this ID is already registered.
            db.dict_dungeonRoomObjects.Add(id, prefab);
            return prefab;
        }

        /// <summary>A room of the game struct, with its net ID, in the game struct's NetID database.</summary>
        public static DungeonRoomStruct AddRoom(GameStruct gameStruct, ushort roomNumber)
        {
            var room = new DungeonRoomStruct(roomNumber);
            // The net ID is assigned before the insert, and the tests later compare parent IDs in
            // rolled structs against room.netID.
            room.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
            gameStruct.netIDDatabase.InsertDungeonRoomStruct(room);
            return room;
        }

        public static SeedFactory Seed(int seed)
        {
            // Each call gives a new factory started from the seed, so two calls with one seed give
            // matching, independent rolls; the tests compare rolls this way.
            var sf = new SeedFactory();
            sf.Init(seed);
            return sf;
        }
    }

    public class RewardsAndEventsTests : GameTest
    {
        [Fact]
        public void RoomModifiers_AreRolledPerRoomFromTheSeed_SurviveTheRoomBytes_AndAreApplied()
        {
            var scene = new EventsScene();
            var db = scene.db;
            RoomModifier.RebuildRoomModifiersForDatabase(db);
            // The pool is cut to modifiers that need no weapon prefabs: three room sizes (which
            // exclude each other), the tilt (which rolls custom data) and two plain ones.
            var keep = new[] { RoomModifierID.SmallRoom, RoomModifierID.MediumRoom, RoomModifierID.LargeRoom, RoomModifierID.Tilted, RoomModifierID.NoHealing, RoomModifierID.Bouncy };
            // IndexOf returns -1 for an ID that is not in keep, so every other modifier is removed
            // from the pool.
            db.roomModifiers.RemoveAll(m => System.Array.IndexOf(keep, m.ID) < 0);

            // Rooms 1 to 5 get none.
            var early = new DungeonRoomStruct(5);
            RoomModifier.PopulateRandomRoomModifiersForRoom(early, EventsScene.Seed(1), 5, false);
            Assert.Equal(0, early.TotalRoomModifiers);

            // One per five rooms: room 12 gets two, never two room sizes, the same for the same seed.
            for (int seed = 0; seed < 40; seed++)
            {
                var a = new DungeonRoomStruct(12);
                var b = new DungeonRoomStruct(12);
                RoomModifier.PopulateRandomRoomModifiersForRoom(a, EventsScene.Seed(seed), 12, false);
                RoomModifier.PopulateRandomRoomModifiersForRoom(b, EventsScene.Seed(seed), 12, false);
                Assert.Equal(2, a.TotalRoomModifiers);
                Assert.Equal(a.RoomModifiers_ReadOnly, b.RoomModifiers_ReadOnly);
                // Room sizes are told apart here by a positive ForceMonsterDensity, so at most one
                // may be present.
                Assert.True(a.RoomModifiers_ReadOnly.FindAll(m => m.ForceMonsterDensity > 0).Count <= 1);
            }

            // The tilt's rolled angle survives the room's bytes and turns the room when applied.
            var room = new DungeonRoomStruct(20);
            // Both adds use a fresh factory seeded with 7, so the tilt's roll does not depend on
            // what was rolled before it.
            room.AddRoomModifierAndRollCustomData(db.GetRoomModifier(RoomModifierID.Tilted), EventsScene.Seed(7));
            room.AddRoomModifierAndRollCustomData(db.GetRoomModifier(RoomModifierID.NoHealing), EventsScene.Seed(7));
            float angle = room.GetRoomModifierCustomData(RoomModifierID.Tilted).Float;
            // The angle may be negative, so only its size is held to 5 to 20 degrees.
            Assert.InRange(Mathf.Abs(angle), 5f, 20f);
            Assert.False(room.HealingIsAllowed);

            var writer = new NetDataWriter();
            room.AddBytesToWriter(writer);
            // The reading constructor rebuilds the room from the copied bytes alone, so the equal
            // lists show the modifiers and their custom data are in the bytes.
            var copy = new DungeonRoomStruct(new NetDataReader(writer.CopyData()));
            Assert.Equal(room.RoomModifiers_ReadOnly, copy.RoomModifiers_ReadOnly);
            Assert.Equal(angle, copy.GetRoomModifierCustomData(RoomModifierID.Tilted).Float);
            Assert.False(copy.HealingIsAllowed);

            // The modifiers act on the Game's current DungeonRoom, so one has to be set before
            // they are applied.
            scene.game.dungeonRoom = EventsScene.Add<DungeonRoom>("DungeonRoom");
            foreach (RoomModifier modifier in copy.RoomModifiers_ReadOnly)
                modifier.ApplyChangesToDungeonRoom(copy);
            // Unity reports localEulerAngles in 0 to 360; DeltaAngle maps a stored 348 back to
            // -12, so a negative tilt still matches.
            Assert.Equal(angle, Mathf.DeltaAngle(0f, scene.game.dungeonRoom.transform.localEulerAngles.z), 3);
        }

        [Fact]
        public void WorldEvents_AreFlagsOfTheGameStruct_TheRitualHidesTheKittenShelves_AndBothSurviveItsBytes()
        {
            var scene = new EventsScene();
            GameStruct gameStruct = scene.NewGameStruct();

            // An event never set reads as not happened, and is not stored by reading it.
            Assert.False(gameStruct.GetWorldEvent(WorldEventID.HomeRoomRitual).hasHappened);
            // Reading an unset event returns a not-happened value without adding it to the game
            // struct's list.
            Assert.Empty(gameStruct.WorldEvents_ReadOnly);

            // The ritual, when first set, hides all nine kitten shelves.
            gameStruct.kittenShelfStructs[4] = new KittenShelfStruct(KittenShelfState.Styled, BlessingID.Null, 4);
            gameStruct.SetWorldEvent(new WorldEvent(WorldEventID.HomeRoomRitual, alreadyHappened: true, 0));
            Assert.True(gameStruct.GetWorldEvent(WorldEventID.HomeRoomRitual).hasHappened);
            Assert.All(gameStruct.kittenShelfStructs, shelf => Assert.Equal(KittenShelfState.Hidden, shelf.shelfState));

            // Setting it again replaces the event but leaves the shelves as they are now.
            gameStruct.kittenShelfStructs[4] = new KittenShelfStruct(KittenShelfState.Styled, BlessingID.Null, 4);
            gameStruct.SetWorldEvent(new WorldEvent(WorldEventID.HomeRoomRitual, alreadyHappened: true, 0));
            // The shelves are hidden only when the event is first set; a repeat leaves shelf 4
            // styled.
            Assert.Equal(KittenShelfState.Styled, gameStruct.kittenShelfStructs[4].shelfState);

            gameStruct.SetWorldEvent(new WorldEvent(WorldEventID.DemoEnd_LadyTHasDeparted, alreadyHappened: true, 1));

            GameStruct copy = GameStruct.NewFromUncompressedBytes(gameStruct.Bytes);
            Assert.True(copy.GetWorldEvent(WorldEventID.HomeRoomRitual).hasHappened);
            WorldEvent departed = copy.GetWorldEvent(WorldEventID.DemoEnd_LadyTHasDeparted);
            Assert.True(departed.hasHappened);
            Assert.Equal(1, departed.amount);
            // In the copy shelf 4 is styled and shelf 0 hidden, so shelf states travel in the
            // bytes and are not worked out again from the ritual event.
            Assert.Equal(KittenShelfState.Styled, copy.kittenShelfStructs[4].shelfState);
            Assert.Equal(KittenShelfState.Hidden, copy.kittenShelfStructs[0].shelfState);
        }

        [Fact]
        public void Offerings_AreAcceptedOnce_TheirCurseLeavesThePool_AndBothSurviveTheGameStructBytes()
        {
            var scene = new EventsScene();
            var db = scene.db;
            // Curses and offering effects are rebuilt before any offering is accepted, since
            // acceptance looks up both.
            Curse.RebuildCursesForDatabase(db);
            OfferingEffect.RebuildForDatabase(db);
            scene.AddOfferingProfile(OfferingID.AttackPowerSword_Rank1, isUnique: true);
            scene.AddOfferingProfile(OfferingID.Ankh, isUnique: true);
            scene.AddOfferingProfile(OfferingID.Rose, isUnique: false);
            GameStruct gameStruct = scene.NewGameStruct();
            DungeonRoomStruct room = EventsScene.AddRoom(gameStruct, 3);

            var accepted = new OfferingStruct(OfferingID.AttackPowerSword_Rank1, CurseID.BanditsSpawnInPairs);
            gameStruct.AcceptOffering(accepted);
            Assert.True(gameStruct.OfferingHasBeenAccepted(OfferingID.AttackPowerSword_Rank1));
            Assert.False(gameStruct.OfferingHasBeenAccepted(OfferingID.Ankh));
            Assert.True(gameStruct.CurseHasBeenAdded(CurseID.BanditsSpawnInPairs));
            // The bandit curse turns on pair spawning for bandits only; mages are unaffected.
            Assert.True(gameStruct.EnemyShouldSpawnInPairs(EnemyType.Bandit));
            Assert.False(gameStruct.EnemyShouldSpawnInPairs(EnemyType.Mage));
            // The sword's lasting bonus joins the party's alterants.
            OfferingEffect effect = Assert.Single(gameStruct.offeringEffects);
            // Assert.Same shows the game struct holds the shared effect instance for the sword,
            // not a copy of it.
            Assert.Same(OfferingID.AttackPowerSword_Rank1.OfferingEffect(), effect);
            Assert.True(effect.BaseDamage > 0);

            // A curse already carried is counted once.
            gameStruct.AcceptOffering(new OfferingStruct(OfferingID.Rose, CurseID.BanditsSpawnInPairs));
            Assert.Equal(1, gameStruct.TotalCursesAdded);

            // Pedestals never roll the accepted unique offering again, nor a curse already carried.
            for (int seed = 0; seed < 60; seed++)
            {
                PedestalStruct rolled = Pedestal.RollNewPedestalStruct(Vector2.zero, room, EventsScene.Seed(seed), 0, gameStruct);
                Assert.NotEqual(OfferingID.AttackPowerSword_Rank1, rolled.offeringStruct.offeringID);
                Assert.NotEqual(CurseID.BanditsSpawnInPairs, rolled.offeringStruct.curseID);
                Assert.Equal(room.netID, rolled.parentDungeonRoomNetID);
            }

            GameStruct copy = GameStruct.NewFromUncompressedBytes(gameStruct.Bytes);
            Assert.True(copy.OfferingHasBeenAccepted(OfferingID.AttackPowerSword_Rank1));
            Assert.True(copy.OfferingHasBeenAccepted(OfferingID.Rose));
            Assert.True(copy.CurseHasBeenAdded(CurseID.BanditsSpawnInPairs));
            Assert.Equal(1, copy.TotalCursesAdded);
            // After reading back, the effect is again the same shared instance, so the copy keeps
            // the offering ID and looks the effect up again.
            Assert.Same(effect, Assert.Single(copy.offeringEffects));
        }

        [Fact]
        public void PedestalStruct_SurvivesTheGameStructBytes_ThroughItsRoomObjectReader()
        {
            var scene = new EventsScene();
            // The Pedestal prefab is registered so room object structs with this ID can be matched
            // to it.
            scene.AddRoomObjectPrefab<Pedestal>(DungeonRoomObjectID.Pedestal);
            GameStruct gameStruct = scene.NewGameStruct();
            DungeonRoomStruct room = EventsScene.AddRoom(gameStruct, 7);

            // The full pedestal sets every optional field, while the plain one below leaves them
            // at zero, null and false, so both ways of storing a struct are read back.
            var full = new PedestalStruct(new Vector2(3, 1), room, new OfferingStruct(OfferingID.Ankh, CurseID.MagesSpawnInPairs), new NetID(NetIDType.Master, 42), true);
            // The accepted flag is set after construction, so only a serialised field can carry it
            // into the copy.
            full.offeringHasBeenAccepted = true;
            var plain = new PedestalStruct(new Vector2(5, 1), room, new OfferingStruct(OfferingID.Rose, CurseID.Null), NetID.zero, false);
            foreach (var pedestalStruct in new[] { full, plain })
            {
                // Each struct gets its net ID before it is inserted, and the copy is then looked
                // up by that ID.
                pedestalStruct.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
                gameStruct.netIDDatabase.InsertDungeonRoomObjectStruct(pedestalStruct);
            }

            GameStruct copy = GameStruct.NewFromUncompressedBytes(gameStruct.Bytes);
            // IsType checks that reading rebuilt the pedestal as its own subtype rather than a
            // base room object struct.
            var fullCopy = Assert.IsType<PedestalStruct>(copy.netIDDatabase.GetDungeonRoomObjectStruct(full.netID));
            Assert.Equal(DungeonRoomObjectID.Pedestal, fullCopy.id);
            Assert.Equal(new Vector2(3, 1), fullCopy.spawnVector);
            Assert.Equal(room.netID, fullCopy.parentDungeonRoomNetID);
            Assert.Equal(OfferingID.Ankh, fullCopy.offeringStruct.offeringID);
            Assert.Equal(CurseID.MagesSpawnInPairs, fullCopy.offeringStruct.curseID);
            Assert.True(fullCopy.offeringHasBeenAccepted);
            Assert.Equal(new NetID(NetIDType.Master, 42), fullCopy.reservedForPlayerNetID);
            Assert.True(fullCopy.maskCurse);

            var plainCopy = Assert.IsType<PedestalStruct>(copy.netIDDatabase.GetDungeonRoomObjectStruct(plain.netID));
            Assert.Equal(OfferingID.Rose, plainCopy.offeringStruct.offeringID);
            Assert.Equal(CurseID.Null, plainCopy.offeringStruct.curseID);
            Assert.False(plainCopy.offeringHasBeenAccepted);
            // NetID.zero reads back with a ushort value of 0.
            Assert.Equal(0, plainCopy.reservedForPlayerNetID.ushortValue);
            Assert.False(plainCopy.maskCurse);

            // Applied to its room object, the struct and the pedestal point at each other.
            var pedestal = EventsScene.Add<Pedestal>("Pedestal");
            // Applying links both ways: the pedestal keeps the struct and the struct keeps the
            // pedestal.
            fullCopy.ApplyValuesToDungeonRoomObject(pedestal);
            Assert.Same(fullCopy, pedestal.pedestalStruct);
            Assert.Same(pedestal, fullCopy.pedestal);
        }

        [Fact]
        public void TreasureChest_RollsItsItemFromTheSeed_AndKeepsItThroughTheGameStructBytes()
        {
            var scene = new EventsScene();
            var db = scene.db;
            var db2 = scene.db2;
            scene.game.lootFactory = EventsScene.Add<LootFactory>("LootFactory");
            scene.AddRoomObjectPrefab<DungeonRoomObject_TreasureChest>(DungeonRoomObjectID.TreasureChest);
            // One vessel profile is the only item registered, so every chest rolled here holds a
            // vessel and the cast to SimpleItemStruct holds.
            var vesselProfile = EventsScene.Add<InventoryItemProfile>("Vessel");
            vesselProfile.simpleItemID = InventoryItemID.Vessel;
            vesselProfile.potionBehaviour = EventsScene.Add<PotionBehaviour_Vessel>("Vessel Behaviour");
            db.dict_simpleItemProfiles.Add(InventoryItemID.Vessel, vesselProfile);
            db2.itemProfileGroup_vessels = EventsScene.Add<InventoryItemProfileGroup>("Vessels");
            db2.itemProfileGroup_vessels.itemProfiles = new[] { vesselProfile };
            // Three extensions are registered so the rolled extension has a choice beyond Null.
            foreach (VesselExtensionID extensionID in new[] { (VesselExtensionID)1, (VesselExtensionID)2, (VesselExtensionID)3 })
            {
                var extension = EventsScene.Add<VesselExtension>(extensionID.ToString());
                extension.id = extensionID;
                db2.list_vesselExtensions.Add(extension);
            }

            GameStruct gameStruct = scene.NewGameStruct();
            DungeonRoomStruct room = EventsScene.AddRoom(gameStruct, 12);
            var reservedFor = new NetID(NetIDType.Master, 9);
            // Each call builds a fresh factory from the seed and rolls a new chest in room 12,
            // reserved for player 9.
            DungeonRoomObjectStruct_TreasureChest Roll(int seed) => scene.game.lootFactory.CreateTreasureChestStructWithItem(
                room, EventsScene.Seed(seed), new Vector2(2, 0), null, null, 12, 12, false, false, true, reservedFor, 0, 12, RarityTierComboID.Null, VesselExtensionID.Null);

            var extensionsSeen = new HashSet<VesselExtensionID>();
            for (int seed = 0; seed < 30; seed++)
            {
                var a = Roll(seed);
                var b = Roll(seed);
                var itemA = (SimpleItemStruct)a.ItemStruct;
                var itemB = (SimpleItemStruct)b.ItemStruct;
                // The chest holds its own item, which knows the chest and the player it is kept for.
                Assert.NotEqual(a.netID, b.netID);
                Assert.Equal(a.netID, itemA.parentInventoryNetID);
                Assert.Equal(reservedFor, itemA.reservedForPlayerNetID);
                Assert.Equal(TreasureChestState.Closed, a.chestState);
                // The same seed gives the same item; the room sets the vessel's strength.
                Assert.Equal(itemA.vesselStruct.extensionID, itemB.vesselStruct.extensionID);
                // The intensity comes from the room number, 12 here, not from the seed.
                Assert.Equal(Spreadsheet.GetVesselIntensityForRoomNumber(12), itemA.vesselStruct.intensity);
                extensionsSeen.Add(itemA.vesselStruct.extensionID);
            }
            Assert.Contains(VesselExtensionID.Null, extensionsSeen);
            // Null plus more than two distinct values means at least two of the three registered
            // extensions were rolled over thirty seeds.
            Assert.True(extensionsSeen.Count > 2);

            var chest = Roll(3);
            // The elite flag is set after rolling and before copying, so reading it back shows the
            // flag is serialised.
            chest.belongsToElite = true;
            GameStruct copy = GameStruct.NewFromUncompressedBytes(gameStruct.Bytes);
            // Roll registered the chest in the game struct's net ID database, which is why the
            // copy can find it by net ID.
            var chestCopy = Assert.IsType<DungeonRoomObjectStruct_TreasureChest>(copy.netIDDatabase.GetDungeonRoomObjectStruct(chest.netID));
            Assert.True(chestCopy.belongsToElite);
            Assert.Equal(TreasureChestState.Closed, chestCopy.chestState);
            var itemCopy = Assert.IsType<SimpleItemStruct>(chestCopy.ItemStruct);
            Assert.Equal(((SimpleItemStruct)chest.ItemStruct).vesselStruct.extensionID, itemCopy.vesselStruct.extensionID);
            Assert.Equal(reservedFor, itemCopy.reservedForPlayerNetID);
        }

        [Fact]
        public void DemonStatue_RewardSetIsRolledFromTheSeed_OffersItsBonusOnOneReward_AndSurvivesItsBytes()
        {
            var scene = new EventsScene();
            Reward.RebuildRewardsForDatabase(scene.db2);

            // Level 2 offers attack power and health only; from level 4 a mystery reward and a bonus.
            var small = new RewardSet(2, EventsScene.Seed(1), 0, new List<Reward>());
            Assert.Equal(2, small.rewards.Length);
            Assert.IsType<Reward_AttackPowerIncrease>(small.rewards[0]);
            Assert.IsType<Reward_HealthIncrease>(small.rewards[1]);
            Assert.False(small.OffersBonus);

            for (int seed = 0; seed < 30; seed++)
            {
                var set = new RewardSet(6, EventsScene.Seed(seed), 0, new List<Reward>());
                var same = new RewardSet(6, EventsScene.Seed(seed), 0, new List<Reward>());
                Assert.Equal(4, set.rewards.Length);
                Assert.All(set.rewards, reward => Assert.True(reward.IsDemonStatueReward));
                // At creature level 6 slots 0 and 2 use up a soul group, while slot 3 is the bonus
                // mystery reward and does not.
                Assert.True(set.rewards[0].consumeSoulGroup && set.rewards[2].consumeSoulGroup);
                Assert.True(set.rewards[3].ThisDemonStatueMysteryReward.isBonusReward);
                Assert.False(set.rewards[3].consumeSoulGroup);
                Assert.InRange(set.bonusIndex, 0, 2);
                for (int i = 0; i < 3; i++)
                    Assert.Equal(i == set.bonusIndex ? set.rewards[3] : null, set.GetBonusRewardFromRegularReward(set.rewards[i]));
                Assert.Equal(set.bonusIndex, same.bonusIndex);
                for (int i = 0; i < 4; i++)
                    Assert.Equal(set.rewards[i].RewardString, same.rewards[i].RewardString);

                var writer = new NetDataWriter();
                set.AddBytesToWriter(writer);
                // The reading constructor must rebuild the reward IDs, soul-group flags, values
                // and bonus index in the order they were written.
                var copy = new RewardSet(new NetDataReader(writer.CopyData()));
                Assert.Equal(set.creatureLevel, copy.creatureLevel);
                Assert.Equal(set.bonusIndex, copy.bonusIndex);
                for (int i = 0; i < 4; i++)
                {
                    Assert.Equal(set.rewards[i].RewardID, copy.rewards[i].RewardID);
                    Assert.Equal(set.rewards[i].consumeSoulGroup, copy.rewards[i].consumeSoulGroup);
                    Assert.Equal(set.rewards[i].RewardString, copy.rewards[i].RewardString);
                }
                Assert.True(copy.rewards[3].ThisDemonStatueMysteryReward.isBonusReward);
            }

            // A mystery reward that cannot be given twice is not offered to a creature that has it.
            var stunImmunity = scene.db2.GetRewardPrefab(RewardID.DemonStatueMystery_StunImmunity);
            // The creature is passed as already owning stun immunity, and two hundred seeds check
            // it never appears in slot 2.
            var owned = new List<Reward> { stunImmunity };
            for (int seed = 0; seed < 200; seed++)
                Assert.NotEqual(RewardID.DemonStatueMystery_StunImmunity, new RewardSet(3, EventsScene.Seed(seed), 0, owned).rewards[2].RewardID);
        }

        [Fact]
        public void Waypoint_LinksTheHomeWaypointBackToItself_StartsTheWaypointState_AndSurvivesTheGameStructBytes()
        {
            var scene = new EventsScene();
            scene.AddRoomObjectPrefab<DungeonRoomObject_Waypoint>(DungeonRoomObjectID.Waypoint);
            // Using a waypoint pushes this game state, so Database2 needs the state object and the
            // flare prefab before anything enters a waypoint.
            scene.db2.gameState_usingWaypoint = EventsScene.Add<GameState_UsingWaypoint>("GameState_UsingWaypoint");
            scene.db2.prefab_waypointFlare = EventsScene.Add<WaypointFlare>("WaypointFlare");
            // What a game state touches when it becomes the current one.
            scene.app.platform_genericDesktop = EventsScene.Add<Platform_GenericDesktop>("Platform_GenericDesktop");
            scene.device.mouse = EventsScene.Add<Mouse>("Mouse");
            scene.game.option_hideMouseCursor = EventsScene.Add<Option_HideMouseCursor>("Option_HideMouseCursor");
            // The new game struct is both the game's current one and the local used below.
            GameStruct gameStruct = scene.game.currentGameStruct = scene.NewGameStruct();
            DungeonRoomStruct home = EventsScene.AddRoom(gameStruct, 0);
            // Room number 0 is marked as the home room so the home waypoint can be found by room
            // number later.
            home.roomID = DungeonRoomID.HomeRoom;
            DungeonRoomStruct room = EventsScene.AddRoom(gameStruct, 12);
            WaypointStruct AddWaypoint(DungeonRoomStruct parent)
            {
                var waypoint = new WaypointStruct(DungeonRoomObjectID.Waypoint, new Vector2(3, 0), NetID.zero);
                // The parent room is set before the net ID is assigned and the struct inserted.
                waypoint.parentDungeonRoomNetID = parent.netID;
                waypoint.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
                gameStruct.netIDDatabase.InsertDungeonRoomObjectStruct(waypoint);
                return waypoint;
            }
            WaypointStruct homeWaypoint = AddWaypoint(home);
            WaypointStruct roomWaypoint = AddWaypoint(room);
            // A non-default style on the room waypoint shows the style is carried by the bytes.
            roomWaypoint.style = (WaypointStyle)1;

            // Used away from home, the home waypoint is pointed back at this one.
            gameStruct.CurrentDungeonRoomNetID = room.netID;
            roomWaypoint.MakePlayersEnterWaypoint();
            Assert.Same(roomWaypoint, homeWaypoint.ConnectedWaypointStruct);
            // Entering pushes the waypoint game state and passes it the waypoint that was used.
            Assert.True(scene.db2.gameState_usingWaypoint.IsOnStack);
            Assert.Same(roomWaypoint, scene.db2.gameState_usingWaypoint.waypointStruct);

            GameStruct copy = GameStruct.NewFromUncompressedBytes(gameStruct.Bytes);
            // The home waypoint is found in the copy by room number, and its link is followed to
            // reach the room waypoint.
            WaypointStruct homeCopy = copy.netIDDatabase.GetWaypointStructForRoomNumber(0);
            WaypointStruct roomCopy = homeCopy.ConnectedWaypointStruct;
            Assert.Equal(roomWaypoint.netID, roomCopy.netID);
            Assert.Equal((WaypointStyle)1, roomCopy.style);
            // The link runs one way: home points at the room waypoint, which points at nothing.
            Assert.Null(roomCopy.ConnectedWaypointStruct);
        }
    }
}
