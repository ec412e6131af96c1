/*
 * Builds a fresh game scene for each test in CharacterScene, then drives the game's own structs
 * directly: equipping shields and recalculating alterants, rolling and serializing item modifiers,
 * stacking and drinking potions, gaining souls, counting journal events, learning skills, and a
 * blessing that fires a projectile. The CharacterScene constructor assigns App.Global,
 * Device.Global, Database.Global and Game.Global, so each test that makes a scene replaces the
 * globals the last one set. Structs are registered in the game's order: make the struct, assign it
 * a Master NetID from the game struct's NetID database, then insert it there.
 */
using System.Collections.Generic;
using LiteNetLib.Utils;
using UnityEngine;
using Xunit;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// The parts of the scene that inventories, shops and character sheets read: App, Device,
    /// Database (with Database2), Game with its canvas menu and inventory/merchant pages, one
    /// rarity and tier, one shield prefab and an offline game struct with a room. Kept inactive,
    /// so no Awake or Update runs.
    /// </summary>
    internal sealed class CharacterScene
    {
        public readonly GameObject root;
        public readonly Device device;
        public readonly Database db;
        public readonly Database2 db2;
        public readonly Game game;
        public readonly GameStruct gameStruct;
        public readonly DungeonRoomStruct room;
        /// <summary>
        /// Only their numeric ids and levels are set. Level 3 gives the item level 3 that the
        /// rolling tests reason with.
        /// </summary>
        public readonly Rarity rarity1, rarity3;
        public readonly ItemTier tier1;
        public readonly Shield shieldPrefab;

        /// <summary>
        /// The globals are assigned before anything reads them through the database or the game.
        /// The room is built last, because it needs the game struct's NetID database.
        /// </summary>
        public CharacterScene()
        {
            root = new GameObject("scene");
            root.SetActive(false);
            App.Global = root.AddComponent<App>();
            device = Device.Global = root.AddComponent<Device>();
            db = Database.Global = root.AddComponent<Database>();
            db2 = db.database2 = root.AddComponent<Database2>();
            game = Game.Global = root.AddComponent<Game>();
            game._canvasMenu = root.AddComponent<CanvasMenu>();
            // This object is not under root, so it is set inactive on its own.
            game._canvasMenu.yourGold_container = new GameObject("gold");
            game._canvasMenu.yourGold_container.SetActive(false);
            // The pages come from Add, so each sits on its own new GameObject outside root. Root's
            // inactive state does not cover them.
            game.category_merchant = Add<Category_Merchant>("merchant");
            game.category_merchant_buyFromMerchant = Add<Category_Merchant_BuyFromMerchant>("buy");
            game.category_merchant_sellToMerchant = Add<Category_Merchant_SellToMerchant>("sell");
            game.category_merchant_buybackFromMerchant = Add<Category_Merchant_BuybackFromMerchant>("buyback");
            game.category_inventory_shields = Add<Category_Inventory_Shields>("shields");
            game.category_inventory_potions = Add<Category_Inventory_Potions>("potions");
            game.category_inventory_skills = Add<Category_Inventory_Skills>("skills");
            db.categoryItemPrefab = Add<CategoryItem>("category item");

            db.faction_light = root.AddComponent<Faction_Light>();
            db.faction_light.id = FactionID.Light;
            db.faction_dark = root.AddComponent<Faction_Dark>();
            db.faction_dark.id = FactionID.Dark;
            // These calls fill the database's lookups from the game's types. dict_itemModifiers,
            // which the modifier tests iterate, is filled by ItemModifier.RebuildForDatabase.
            // LearnOrUpgradeSkill looks up the skills that Skill.RebuildSkillsForDatabase
            // registers.
            RacialTrait.RebuildRacialTraitsForDatabase(db);
            ItemModifier.RebuildForDatabase(db);
            Skill.RebuildSkillsForDatabase(db);
            // Only Regular is also kept as projectileSize_regular. Large and Huge go into
            // dict_projectileSizes alone, and the roundtrip test checks that a rolled size
            // IsLargerThan Regular.
            db.projectileSize_regular = AddProjectileSize(ProjectileSizeID.Regular);
            AddProjectileSize(ProjectileSizeID.Large);
            AddProjectileSize(ProjectileSizeID.Huge);
            // Each profile is keyed by its own profileID. The roundtrip test expects the copied
            // Knockback modifier to have a non-null KnockbackProfile.
            foreach (KnockbackProfileID id in new[] { KnockbackProfileID.Weak, KnockbackProfileID.Strong, KnockbackProfileID.Super })
            {
                var profile = Add<KnockbackProfile>(id.ToString());
                profile.profileID = id;
                db.knockbackProfiles.Add(id, profile);
            }

            // The rarities go into dict_rarities by id. The tier is only set as db.itemTier_1, not
            // put in any dictionary.
            rarity1 = Add<Rarity>("rarity 1");
            rarity1.id = (RarityID)1;
            rarity1.level = 1;
            rarity3 = Add<Rarity>("rarity 3");
            rarity3.id = (RarityID)3;
            rarity3.level = 3;
            tier1 = db.itemTier_1 = Add<ItemTier>("tier 1");
            tier1.id = (ItemTierID)1;
            db.dict_rarities.Add(rarity1.id, rarity1);
            db.dict_rarities.Add(rarity3.id, rarity3);

            // The profile points back at the prefab. Every shield from NewShield uses this
            // prefab's Shield_Golden ID, which is the key registered here.
            shieldPrefab = Add<Shield>("shield");
            shieldPrefab.itemID = InventoryItemID.Shield_Golden;
            shieldPrefab.profile = shieldPrefab.gameObject.AddComponent<InventoryItemProfile>();
            shieldPrefab.profile.prefab = shieldPrefab;
            db.dict_inventoryItemIDs_shields.Add(shieldPrefab.itemID, shieldPrefab);

            // The game struct is made with no host or players. Its room, number 3, becomes the
            // current room, and potion checks read room modifiers such as NoHealing from it.
            gameStruct = new GameStruct();
            game.currentGameStruct = gameStruct;
            room = new DungeonRoomStruct(3);
            room.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
            gameStruct.netIDDatabase.InsertDungeonRoomStruct(room);
            gameStruct.CurrentDungeonRoomNetID = room.netID;
        }

        /// <summary>
        /// Makes a new GameObject for each component and leaves its active state and parent
        /// unchanged.
        /// </summary>
        public static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

        /// <summary>
        /// Registers the size under its ID and returns it, so the caller can keep the Regular one.
        /// </summary>
        ProjectileSize AddProjectileSize(ProjectileSizeID id)
        {
            var size = Add<ProjectileSize>(id.ToString());
            size.id = id;
            db.dict_projectileSizes.Add(id, size);
            return size;
        }

        /// <summary>A creature of the game struct with a body of the given ID, in its NetID database; a player's when named.</summary>
        public CreatureStruct AddCreature(CreatureBodyID bodyID, uint gold, string playerName = null)
        {
            var body = Add<CreatureBody>(bodyID.ToString());
            body.id = bodyID;
            body.profile = body.gameObject.AddComponent<CreatureBodyProfile>();
            // Every call makes a new CreatureBody with its own profile. The struct is in the NetID
            // database before any player links to it.
            var cs = new CreatureStruct(gameStruct, null, body, null, Vector2.zero, Vector2.zero, 10, null, Vector2.zero, false, gold, 0, 0, 1, false, NetID.zero, 0, db.faction_light, false, CreatureSpawnType.Regular);
            cs.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
            gameStruct.netIDDatabase.InsertCreatureStruct(cs);
            if (playerName != null)
            {
                // The player and creature are cross-linked by NetID both ways: creatureNetID on
                // the player, parentPlayerNetID on the creature. Without a name the creature has
                // no player, as with the companion in the souls test.
                var playerStruct = new PlayerStruct(NetID.zero, playerName, default, 0, null);
                playerStruct.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
                gameStruct.netIDDatabase.InsertPlayerStruct(playerStruct);
                playerStruct.creatureNetID = cs.netID;
                cs.parentPlayerNetID = playerStruct.netID;
            }
            return cs;
        }

        /// <summary>A Golden shield dropped in the given room, registered in the game's NetID database.</summary>
        public ShieldStruct NewShield(ushort roomNumber, Rarity rarity, params ItemModifier[] modifiers)
        {
            // Modifiers are added before the NetID is assigned. AddOrReplaceItemModifier keeps one
            // modifier per ID, so passing two modifiers of the same ID keeps only the last.
            var shield = new ShieldStruct(shieldPrefab.itemID, 0, new RarityTierCombo(RarityTierComboID.Null, tier1, rarity), roomNumber);
            foreach (ItemModifier modifier in modifiers) { shield.AddOrReplaceItemModifier(modifier); }
            shield.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
            gameStruct.netIDDatabase.InsertInventoryItemStruct(shield);
            return shield;
        }

        /// <summary>The vessels' profile, a health potion, registered as the database registers simple items.</summary>
        public void AddVesselProfile()
        {
            // The vessel item's profile carries a PotionBehaviour_Vessel. The potion test expects
            // the Vessel item to count as a potion and the rune shard, which has no potion
            // behaviour, to answer NotAPotion.
            var vessel = Add<InventoryItemProfile>("vessel");
            vessel.simpleItemID = InventoryItemID.Vessel;
            vessel.potionBehaviour = vessel.gameObject.AddComponent<PotionBehaviour_Vessel>();
            db.dict_simpleItemProfiles.Add(InventoryItemID.Vessel, vessel);
        }
    }

    public class CharacterTests : GameTest
    {
        [Fact]
        public void EquippingAShield_PutsItsModifiersIntoTheCoreAttributes_AndSwappingTakesThemOut()
        {
            var scene = new CharacterScene();
            CreatureStruct player = scene.AddCreature(CreatureBodyID.CrescentWarrior, 0, "P1");
            // The first shield carries physical resist 4, Strong magnetism and stun immunity. The
            // second carries only poison resist 2, so a swap must move every attribute at once.
            ShieldStruct first = scene.NewShield(10, scene.rarity1, new ItemModifier_PhysicalResist(4), new ItemModifier_Magnetism(MagnetismStrength.Strong), new ItemModifier_StunImmunity());
            ShieldStruct second = scene.NewShield(10, scene.rarity1, new ItemModifier_PoisonResist(2));
            AlterantTracker tracker = player.AlterantTracker;
            var creature = CharacterScene.Add<Creature>("P1");
            creature.creatureStruct = player;

            // With no shield on, a chest's or shop's shield shows as new and is worth equipping.
            Assert.Equal(ComparisonIconType.New, first.GetComparisonIconType(creature, InventoryActionIntention.Buying));
            // The equip flag comes from IsWorthEquippingFor. With no shield worn it must be true,
            // because the assertions below require the first shield to be the current one. The
            // second shield is only acquired.
            player.AcquireOrEquipInventoryItemStruct(first, equip: first.IsWorthEquippingFor(player));
            player.AcquireOrEquipInventoryItemStruct(second);
            // Each change of equipment is followed by an explicit recalculation before the tracker
            // is read.
            tracker.RecalculateAlterantsViaAlterantRebuilder(true, AlterantRebuildFilter.empty);

            Assert.Equal(first.netID, player.inventoryStruct.currentShieldNetID);
            // Both shields count toward the total, though only the first is worn.
            Assert.Equal(2, player.inventoryStruct.GetTotalShieldStructs(player.parentNetIDDatabase));
            Assert.Equal(4, tracker.coreAttribute_physicalResist.amount);
            Assert.Equal(MagnetismStrength.Strong, tracker.coreAttribute_magnetism.strength);
            Assert.True(tracker.hasStunImmunity);
            Assert.Equal(0, tracker.coreAttribute_poisonResist.amount);
            // Max health is expected to be 5 plus the worn shield's BaseHealthAsPlayerShield.
            Assert.Equal(5u + first.BaseHealthAsPlayerShield, player.MaxHealth);

            // Equipping the already-owned second shield replaces the first. After recalculation,
            // all three of the first shield's attributes return to zero or Null, and poison resist
            // reads 2.
            player.AcquireOrEquipInventoryItemStruct(second, equip: true);
            tracker.RecalculateAlterantsViaAlterantRebuilder(true, AlterantRebuildFilter.empty);

            Assert.Equal(second.netID, player.inventoryStruct.currentShieldNetID);
            Assert.Equal(0, tracker.coreAttribute_physicalResist.amount);
            Assert.Equal(MagnetismStrength.Null, tracker.coreAttribute_magnetism.strength);
            Assert.False(tracker.hasStunImmunity);
            Assert.Equal(2, tracker.coreAttribute_poisonResist.amount);
        }

        [Fact]
        public void EveryRegisteredModifier_RolledOntoAnItem_ComesBackFromTheItemsBytes()
        {
            var scene = new CharacterScene();
            var combo = new RarityTierCombo(RarityTierComboID.Null, scene.tier1, scene.rarity3);
            ShieldStruct shield = scene.NewShield(30, scene.rarity3);
            SeedFactory seed = EventsScene.Seed(5);
            // One modifier is rolled from each registered prototype onto the same shield. Because
            // modifiers are keyed by ID, the shield ends with exactly one per dictionary entry.
            foreach (ItemModifier prototype in scene.db.dict_itemModifiers.Values)
            {
                shield.AddOrReplaceItemModifier(prototype.NewFromRolling(combo, seed));
            }
            Assert.Equal(scene.db.dict_itemModifiers.Count, shield.itemModifiers.Count);

            var writer = new NetDataWriter();
            shield.AddBytesToWriter(writer);
            // NewFromReader reads the shield back as the base InventoryItemStruct. Each modifier
            // is compared by its own bytes, via Bytes, rather than by reference.
            InventoryItemStruct copy = InventoryItemStruct.NewFromReader(new NetDataReader(writer.CopyData()));

            Assert.Equal(shield.itemModifiers.Count, copy.itemModifiers.Count);
            foreach (KeyValuePair<ItemModifierID, ItemModifier> kvp in shield.itemModifiers)
            {
                Assert.Equal(Bytes(kvp.Value), Bytes(copy.itemModifiers[kvp.Key]));
            }
            Assert.NotNull(copy.itemModifiers[ItemModifierID.Knockback].KnockbackProfile);
            Assert.True(copy.itemModifiers[ItemModifierID.ModifyProjectileSize].ProjectileSize.IsLargerThan(scene.db.projectileSize_regular));
            Assert.NotEqual(MagnetismStrength.Null, copy.itemModifiers[ItemModifierID.Magnetism].MagnetismStrength);
            // The expected range is 1 to ItemLevel plus 2, so 1 to 5 when tier 1 and rarity 3 give
            // item level 3.
            Assert.InRange(copy.itemModifiers[ItemModifierID.LifestealAmount].LifestealAmount, 1, combo.ItemLevel + 2);
            Assert.True(copy.itemModifiers[ItemModifierID.PoisonImmunity].PoisonImmunity);
            Assert.Equal(shield.netID, copy.netID);
        }

        [Fact]
        public void RolledModifiers_FitTheItem_NumberAsRarityAndTierSay_AndRepeatForTheSameSeed()
        {
            var scene = new CharacterScene();
            // The expected count is tier 1's one roll plus rarity 3's three rolls, so each shield
            // gets 4 modifiers.
            scene.tier1.totalItemModifiersToRoll = 1;
            scene.rarity3.totalItemModifiersToRoll = 3;
            var weaponOnly = new[] { ItemModifierID.Knockback, ItemModifierID.LifestealAmount, ItemModifierID.LifestealChance, ItemModifierID.ModifyProjectileSize, ItemModifierID.Multishot, ItemModifierID.BouncyProjectiles };
            for (int seed = 0; seed < 30; seed++)
            {
                // Both shields are rolled from separately made factories with the same seed, so
                // their IDs and bytes must match. This is checked for 30 seeds, and each loop adds
                // two more shields to the NetID database.
                ShieldStruct a = scene.NewShield(30, scene.rarity3);
                ShieldStruct b = scene.NewShield(30, scene.rarity3);
                a.RollItemModifiers(EventsScene.Seed(seed));
                b.RollItemModifiers(EventsScene.Seed(seed));

                Assert.Equal(4, a.itemModifiers.Count);
                Assert.Equal(a.itemModifiers.Keys, b.itemModifiers.Keys);
                foreach (KeyValuePair<ItemModifierID, ItemModifier> kvp in a.itemModifiers)
                {
                    // Only shield-appropriate modifiers may roll. None of the weapon-only IDs
                    // listed above may appear.
                    Assert.DoesNotContain(kvp.Key, weaponOnly);
                    Assert.Equal(Bytes(kvp.Value), Bytes(b.itemModifiers[kvp.Key]));
                    // Item level 3 (tier 1, rarity 3): resists roll 1 to 5.
                    Assert.InRange(kvp.Value.PhysicalResist + kvp.Value.LightningResist + kvp.Value.PoisonResist, 0, 5);
                }
            }
        }

        [Fact]
        public void APotion_StacksWithItsKind_AndIsDrunkOnlyByALivingWoundedCreatureWhereHealingIsAllowed()
        {
            var scene = new CharacterScene();
            scene.AddVesselProfile();
            var shard = CharacterScene.Add<InventoryItemProfile>("shard");
            shard.simpleItemID = InventoryItemID.SimpleItem_RuneShard;
            scene.db.dict_simpleItemProfiles.Add(InventoryItemID.SimpleItem_RuneShard, shard);
            CreatureStruct player = scene.AddCreature(CreatureBodyID.CrescentWarrior, 0, "P1");
            player.AlterantTracker.maxHealth = 10;
            NetIDDatabase iddb = scene.gameStruct.netIDDatabase;

            // Registers each item, then hands it to the player. A vessel given after an identical
            // one stacks into the first, giving Quantity 2 and a single potion struct.
            SimpleItemStruct Give(SimpleItemStruct item)
            {
                item.AssignNewNetID(iddb, NetIDType.Master);
                iddb.InsertInventoryItemStruct(item);
                player.AcquireOrEquipInventoryItemStruct(item);
                return item;
            }
            SimpleItemStruct potion = Give(new SimpleItemStruct(new VesselStruct(VesselIntensity.Weak, VesselExtensionID.Null, EventsScene.Seed(1))));
            Give(new SimpleItemStruct(new VesselStruct(VesselIntensity.Weak, VesselExtensionID.Null, EventsScene.Seed(1))));
            SimpleItemStruct other = Give(new SimpleItemStruct(InventoryItemID.SimpleItem_RuneShard));
            Assert.Equal(2, potion.Quantity);
            Assert.Single(player.inventoryStruct.GetPotionStructs(iddb));

            ConsumptionAvailability why;
            // Health is not set before this check, and the test expects the creature to count as
            // at full health. The reasons are then checked in turn: health 4 is able, the rune
            // shard is not a potion, and health 0 is not alive.
            Assert.False(potion.CanBeConsumedRightNow(false, out why));
            Assert.Equal(ConsumptionAvailability.CreatureHasFullHealth, why);
            player.currentHealth = 4;
            Assert.True(potion.CanBeConsumedRightNow(false, out why));
            Assert.Equal(ConsumptionAvailability.AbleToConsume, why);
            Assert.False(other.CanBeConsumedRightNow(false, out why));
            Assert.Equal(ConsumptionAvailability.NotAPotion, why);
            player.currentHealth = 0;
            Assert.False(potion.CanBeConsumedRightNow(false, out why));
            Assert.Equal(ConsumptionAvailability.CreatureNotAlive, why);

            player.currentHealth = 4;
            // Room modifiers must be rebuilt before GetRoomModifier can find NoHealing. Once
            // NoHealing is on the current room, the wounded, living creature is refused with
            // RoomDoesNotAllowHealing.
            RoomModifier.RebuildRoomModifiersForDatabase(scene.db);
            scene.room.AddRoomModifierAndRollCustomData(scene.db.GetRoomModifier(RoomModifierID.NoHealing), EventsScene.Seed(1));
            Assert.False(potion.CanBeConsumedRightNow(false, out why));
            Assert.Equal(ConsumptionAvailability.RoomDoesNotAllowHealing, why);
        }

        [Fact]
        public void Souls_LevelUpAtTheThreshold_RefillHealth_GrantASoulGroupAndRewards_AndTheJournalCountsThem()
        {
            var scene = new CharacterScene();
            CreatureStruct player = scene.AddCreature(CreatureBodyID.CrescentWarrior, 0, "P1");
            player.AlterantTracker.maxHealth = 20;
            player.currentHealth = 3;
            // The player gets a reward seed before gaining souls, and the gain produces a reward
            // set.
            player.seedFactory_rewards = EventsScene.Seed(1);
            Journal journal = player.Journal;

            // Level 1 needs 10 souls.
            player.IncreaseSouls(12, scene.gameStruct, out RewardSet rewardSet);
            // Tracing the gain: 12 souls against the 10 needed at level 1 gives level 2 with 2
            // left over and one soul group. Health refills from 3 to 20, and the journal counts
            // all 12 collected souls.
            Assert.Equal(2, player.level);
            Assert.Equal(2u, player.souls);
            Assert.Equal(1, player.TotalSoulGroups);
            Assert.Equal(20u, player.currentHealth);
            Assert.Same(rewardSet, Assert.Single(player.pendingRewardSets));
            Assert.Equal(2, rewardSet.rewards.Length);
            Assert.Equal(2, scene.gameStruct.highestPlayerCreatureLevel);
            Assert.Equal(12u, journal.SoulsCollected);

            // From level 11 on, a level always takes 60 souls; one gain can cross several.
            CreatureStruct companion = scene.AddCreature(CreatureBodyID.Dog, 0);
            companion.level = 11;
            companion.IncreaseSouls(125, scene.gameStruct, out RewardSet none);
            // Tracing the gain: 125 souls at level 11 cross two levels of 60 (120 in all), ending
            // at level 13 with 5 left over and two soul groups.
            Assert.Equal(13, companion.level);
            Assert.Equal(5u, companion.souls);
            Assert.Equal(2, companion.TotalSoulGroups);
            Assert.Null(none);
        }

        [Fact]
        public void TheJournal_CountsEachAttackOnce_KeepsDeathstrikesOutOfTheHighestHit_AndSurvivesItsBytes()
        {
            var scene = new CharacterScene();
            CreatureStruct player = scene.AddCreature(CreatureBodyID.CrescentWarrior, 0, "P1");
            Journal journal = player.Journal;
            // The first two records share their first two arguments and count as one attack, so
            // four records give three attacks landed. The 90-damage record is the deathstrike.
            journal.RecordEvent_DealtDamage(1, 7, 30, false, true);
            journal.RecordEvent_DealtDamage(1, 7, 40, false, true);
            journal.RecordEvent_DealtDamage(2, 8, 90, true, false);
            journal.RecordEvent_DealtDamage(2, 9, 35, false, false);

            Assert.Equal(3u, journal.AttacksLanded);
            Assert.Equal(1u, journal.CritsLanded);
            Assert.Equal(1u, journal.DeathstrikesLanded);
            // Damage sums every record: 30 + 40 + 90 + 35 = 195. The highest hit leaves out the
            // 90-damage deathstrike, so it is 40 rather than 90.
            Assert.Equal(195u, journal.DamageDealt);
            Assert.Equal(40u, journal.HighestHit);

            var writer = new NetDataWriter();
            journal.AddBytesToWriter(writer);
            // The copy is read with the same player attached. Its totals must match the original
            // after the byte round trip.
            var copy = new Journal(new NetDataReader(writer.CopyData()), player);
            Assert.Equal(2, copy.pages.Count);
            Assert.Equal(195u, copy.DamageDealt);
            Assert.Equal(40u, copy.HighestHit);
            Assert.Equal(3u, copy.AttacksLanded);
        }

        [Fact]
        public void Skills_AreLearnedThenUpgradedUpToTheirMaximum_SpeedTheCreatureUp_AndSurviveTheirBytes()
        {
            var scene = new CharacterScene();
            CreatureStruct player = scene.AddCreature(CreatureBodyID.CrescentWarrior, 0, "P1");

            // The first call learns the skill at 1 point. Later calls return the same Skill object
            // and add points only up to 5, so four of the next six calls count and the rest change
            // nothing.
            Skill swiftness = player.LearnOrUpgradeSkill(SkillID.Swiftness);
            Assert.Equal(1, swiftness.pointsInvested);
            for (int i = 0; i < 6; i++) { Assert.Same(swiftness, player.LearnOrUpgradeSkill(SkillID.Swiftness)); }
            Assert.Equal(5, swiftness.pointsInvested);
            Assert.False(swiftness.CanBeUpgraded);
            Assert.Single(player.skills);

            player.AlterantTracker.RecalculateAlterantsViaAlterantRebuilder(true, AlterantRebuildFilter.empty);
            // At 5 points, the recalculated movement speed adjustment is 1.1, compared to four
            // decimal places.
            Assert.Equal(1.1f, player.AlterantTracker.coreAttribute_movementSpeed.movementSpeedAdjustment, 4);

            var writer = new NetDataWriter();
            swiftness.AddBytesToWriter(writer);
            // NewFromReader rebuilds the concrete Skill_Swiftness subtype from the bytes, along
            // with its points.
            Skill copy = Skill.NewFromReader(new NetDataReader(writer.CopyData()));
            Assert.IsType<Skill_Swiftness>(copy);
            Assert.Equal(5, copy.pointsInvested);
        }

        [Fact]
        public void TheMasterBeam_LeavesTheWayTheWielderFaces_WhenASwingEndsAtFullHealth()
        {
            var scene = new CharacterScene();
            // Sets up the pieces the beam needs: a seeded generic factory, a dungeon room with a
            // projectile container, the Temperament projectile prefab on an inactive object, and
            // the MasterBeam blessing acquired on the game struct.
            scene.game.seedFactory_generic.Init(1);
            scene.game.dungeonRoom = scene.root.AddComponent<DungeonRoom>();
            scene.game.dungeonRoom.projectileContainer = new GameObject("projectiles").transform;
            var beamObject = new GameObject("beam");
            beamObject.SetActive(false);
            Projectile beamPrefab = beamObject.AddComponent<Projectile>();
            beamPrefab.projectileID = ProjectileID.Temperament;
            beamPrefab.profile = beamObject.AddComponent<ProjectileProfile>();
            beamPrefab.thisCollider = beamObject.AddComponent<CircleCollider2D>();
            beamPrefab.transformToScaleForSize = beamObject.transform;
            beamPrefab.parentCollisionEnabler = beamObject.AddComponent<ProjectileParentCollisionEnabler>();
            scene.db.dict_projectiles.Add(ProjectileID.Temperament, beamPrefab);
            Blessing.RebuildBlessingsForDatabase(scene.db);
            scene.gameStruct.acquiredBlessings.Add(scene.db.dict_blessings[BlessingID.MasterBeam]);

            // A player at full health, facing west, holding a plain melee weapon.
            CreatureStruct player = scene.AddCreature(CreatureBodyID.CrescentWarrior, 0, "P1");
            player.AlterantTracker.RecalculateAlterantsViaAlterantRebuilder(true, AlterantRebuildFilter.empty);
            // Health is set after the recalculation so it equals the recalculated MaxHealth. The
            // test name ties the beam to the wielder being at full health.
            player.currentHealth = player.MaxHealth;
            var creature = CharacterScene.Add<Creature>("P1");
            creature.creatureStruct = player;
            player.creature = creature;
            // The body is the same CreatureBody that AddCreature made for the struct. It gets a
            // flipper so it can be turned to face x = -1 immediately.
            creature.body = player.creatureBodyPrefab;
            creature.body.flipper = CharacterScene.Add<Flipper>("flipper");
            creature.body.FacePositionXImmediately(-1f);
            var weaponObject = new GameObject("sword");
            weaponObject.SetActive(false);
            MeleeWeapon sword = weaponObject.AddComponent<MeleeWeapon>();
            sword.creature = creature;
            sword.projectileSpawnPoint = sword.transform;
            // The sword holds a blank WeaponStruct and uses its own transform as the spawn point.
            sword.itemStruct = new WeaponStruct();

            // The swing ends as the weapon reports it to the wielder's alterants.
            player.AlterantTracker.OnFinishedCastingOrSwinging(null, scene.game.seedFactory_generic, sword);

            Projectile beam = Assert.Single(scene.game.dungeonRoom.instantiatedProjectiles);
            Assert.Equal(ProjectileID.Temperament, beam.projectileID);
            // Facing x = -1 points the beam at 180 degrees. Both the spawned transform and its
            // struct carry that rotation.
            Assert.Equal(180f, beam.transform.localEulerAngles.z, 3);
            Assert.Equal(180f, beam.ProjectileStruct.zRotation, 3);
        }

        /// <summary>
        /// Writes one modifier to a fresh byte array, so modifiers compare by value. xUnit's
        /// Assert.Equal compares byte arrays element by element.
        /// </summary>
        static byte[] Bytes(ItemModifier modifier)
        {
            var writer = new NetDataWriter();
            modifier.AddBytesToWriter(writer);
            return writer.CopyData();
        }
    }
}
