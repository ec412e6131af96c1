/*
 * Exercises merchant buying, selling and buyback on a CharacterScene, checking gold and ownership
 * directly on the creature and item structs. ActionFor refreshes a merchant category and returns
 * the action of the entry that holds a given item; executing that action is the trade. The price
 * expectations are spelled out by hand: 80 plus 20 per item level, plus a rarity amount, halved
 * when selling. The online test marks the device as online through reflection and feeds
 * hand-written packets to the message handlers as the host's reply, checking that nothing moves
 * until that reply arrives.
 */
using System.Reflection;
using LiteNetLib.Utils;
using UnityEngine;
using Xunit;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// The merchant's pages and actions (buy, sell, buy back), prices, and the online purchase
    /// that waits for the host's answer. The blacksmith's forge page.
    /// </summary>
    public class MerchantTests : GameTest
    {
        /// <summary>
        /// A fresh CharacterScene for each test, since xUnit constructs a new instance per test.
        /// </summary>
        readonly CharacterScene scene;

        public MerchantTests() { scene = new CharacterScene(); }

        /// <summary>The merchant the menu shows, as Action_ShowMerchantMenu sets it.</summary>
        CreatureStruct AddMerchant()
        {
            // The merchant struct starts with 0 gold. A Creature wraps it so the merchant category
            // has a creature to trade with.
            CreatureStruct merchant = scene.AddCreature(CreatureBodyID.Merchant, 0);
            var creature = CharacterScene.Add<Creature>("merchant creature");
            creature.creatureStruct = merchant;
            scene.game.category_merchant.merchant = creature;
            return merchant;
        }

        /// <summary>
        /// A player whose creature holds a Golden shield (so equipping another Golden one reuses
        /// it), set as the menu's current player.
        /// </summary>
        CreatureStruct AddPlayer(uint gold)
        {
            CreatureStruct player = scene.AddCreature(CreatureBodyID.CrescentWarrior, gold, "P1");
            var go = new GameObject("player creature");
            // The object is never activated, so none of its components run Awake or Update. They
            // serve only as the references the trading code reads.
            go.SetActive(false);
            var creature = go.AddComponent<Creature>();
            creature.body = go.AddComponent<CreatureBody>();
            creature.body.shieldPointFront = new GameObject("shield point").transform;
            creature.body.shieldPointFront.parent = go.transform;
            creature.alterantRebuilder = go.AddComponent<AlterantRebuilder>();
            // The held shield has the prefab's item id and is lowered.
            creature.instantiatedShield = CharacterScene.Add<Shield>("held shield");
            creature.instantiatedShield.itemID = scene.shieldPrefab.itemID;
            creature.instantiatedShield.state = ShieldState.Lowered;
            creature.creatureStruct = player;
            player.creature = creature;
            var p = go.AddComponent<Player>();
            p.playerStruct = player.ParentPlayerStruct;
            // The inventory categories and glyph transform are given their objects before
            // SetPlayer is called.
            scene.game.category_inventoryWeapons = CharacterScene.Add<Category_Inventory_Weapons>("weapons");
            scene.game.category_inventory_coreAttributes = CharacterScene.Add<Category_Inventory_CoreAttributes>("core attributes");
            scene.game.category_inventory_otherItems = CharacterScene.Add<Category_Inventory_OtherItems>("other items");
            scene.game.category_inventory_runes = CharacterScene.Add<Category_Inventory_Runes>("runes");
            scene.game.category_inventory_journal = CharacterScene.Add<Category_Inventory_Journal>("journal");
            scene.game._canvasMenu.tabGlyphNavigation_text_rectTransform = CharacterScene.Add<RectTransform>("glyphs");
            scene.game._canvasMenu.SetPlayer(p);
            return player;
        }

        /// <summary>
        /// OnBecameActiveCategory rebuilds the category's entries first. The first entry whose
        /// action holds this exact item struct, compared by reference, is returned; null means the
        /// item is not offered.
        /// </summary>
        static Action ActionFor(Category category, InventoryItemStruct item)
        {
            category.OnBecameActiveCategory();
            foreach (CategoryItem ci in category.Items)
            {
                if (ci.Action.InventoryItemStruct == item) { return ci.Action; }
            }
            return null;
        }

        [Fact]
        public void BuyingSellingAndBuyingBack_MoveTheShieldAndTheGold()
        {
            CreatureStruct merchant = AddMerchant();
            CreatureStruct player = AddPlayer(1000);
            NetIDDatabase iddb = scene.gameStruct.netIDDatabase;
            // Both shields are made for room 10 at the lowest rarity.
            ShieldStruct own = scene.NewShield(10, scene.rarity1);
            player.AcquireOrEquipInventoryItemStruct(own, equip: true);
            ShieldStruct stock = scene.NewShield(10, scene.rarity1);
            merchant.AcquireOrEquipInventoryItemStruct(stock);

            // Level 4 (room 10) at the lowest rarity and tier: 80 + 4 * 20.
            ActionFor(scene.game.category_merchant_buyFromMerchant, stock).ExecuteAction();
            // The purchase costs 160, taking 1000 gold down to 840. Buying equips the shield, so
            // it becomes the current shield.
            Assert.Equal(840u, player.gold);
            Assert.Equal(player.netID, stock.parentInventoryNetID);
            Assert.Equal(stock.netID, player.inventoryStruct.currentShieldNetID);
            Assert.Empty(merchant.inventoryStruct.GetShieldStructs(iddb));

            // Sold for half; the merchant keeps it for buyback, not for sale.
            ActionFor(scene.game.category_merchant_sellToMerchant, own).ExecuteAction();
            // Selling pays half of 160, so 840 becomes 920. The merchant records the player as the
            // owner allowed to buy it back.
            Assert.Equal(920u, player.gold);
            Assert.Equal(merchant.netID, own.parentInventoryNetID);
            Assert.Equal(player.netID, own.previousOwnerCreatureNetIDForBuyback);
            // Marked dirty so the buy list is rebuilt. The sold shield is not offered for sale.
            scene.game.category_merchant_buyFromMerchant.isDirty = true;
            Assert.Null(ActionFor(scene.game.category_merchant_buyFromMerchant, own));

            // Bought back for what it was sold for.
            ActionFor(scene.game.category_merchant_buybackFromMerchant, own).ExecuteAction();
            // Buyback costs the 80 it was sold for, so gold is back to 840. Clearing the buyback
            // owner and moving the shield back leaves the player with two shields.
            Assert.Equal(840u, player.gold);
            Assert.Equal(player.netID, own.parentInventoryNetID);
            Assert.Equal(NetID.zero, own.previousOwnerCreatureNetIDForBuyback);
            Assert.Equal(2, player.inventoryStruct.GetTotalShieldStructs(iddb));

            // The last shield can't be sold, and a price above the gold can't be paid.
            ShieldStruct pricey = scene.NewShield(200, scene.rarity3);
            merchant.AcquireOrEquipInventoryItemStruct(pricey);
            // With stock removed, own is the player's only shield and so cannot be sold. Pricey
            // costs more than the 840 the player holds.
            player.inventoryStruct.RemoveItemNetID(stock.netID, player, false, false);
            Assert.False(own.CanBeSoldByPlayer);
            Assert.False(player.PlayerCanPurchase(pricey, false));
        }

        [Fact]
        public void Prices_AddLevelRarityAndModifiers_SellingHalves_DiscountsAreCappedAndSkipBuyback()
        {
            CreatureStruct player = scene.AddCreature(CreatureBodyID.CrescentWarrior, 0, "P1");
            ShieldStruct shield = scene.NewShield(10, scene.rarity3);

            // 80 + 4 * 20 + 300 for rarity level 3.
            Assert.Equal(460u, shield.GetGoldValue(InventoryActionIntention.Buying, false, 0));
            // Selling halves 460 to 230.
            Assert.Equal(230u, shield.GetGoldValue(InventoryActionIntention.Selling, false, 0));
            // When the third argument is true, the price is 230 rather than 460, and the 30
            // discount changes nothing.
            Assert.Equal(230u, shield.GetGoldValue(InventoryActionIntention.Buying, true, 30));
            // A discount passed in directly is not capped here: 60 gives 460 × 0.4 = 184.
            Assert.Equal(184u, shield.GetGoldValue(InventoryActionIntention.Buying, false, 60));

            // The profile's factor applies before halving, which rounds up: 575 / 2.
            scene.shieldPrefab.profile.goldValueFactor = 1.25f;
            Assert.Equal(288u, shield.GetGoldValue(InventoryActionIntention.Selling, false, 0));
            scene.shieldPrefab.profile.goldValueFactor = 1f;

            // Discount rewards add up to at most 50%.
            for (int i = 0; i < 4; i++)
            {
                player.ReceiveReward(new DemonStatueMysteryReward_MerchantDiscount { amount = StatIncreaseAmount.ALot });
            }
            player.AlterantTracker.RecalculateAlterantsViaAlterantRebuilder(true, AlterantRebuildFilter.empty);
            Assert.Equal(50, player.MerchantDiscount);
            Assert.Equal(230u, shield.GetGoldValue(InventoryActionIntention.Buying, false, player.MerchantDiscount));
        }

        [Fact]
        public void APotionBoughtFromTheMerchant_IsACopyOfOne_AndTheStockStays()
        {
            scene.AddVesselProfile();
            CreatureStruct merchant = AddMerchant();
            CreatureStruct player = AddPlayer(1000);
            NetIDDatabase iddb = scene.gameStruct.netIDDatabase;
            // A weak vessel given a net id and stored in the id database before its quantity is
            // raised to 99.
            var stock = new SimpleItemStruct(new VesselStruct(VesselIntensity.Weak, VesselExtensionID.Null, EventsScene.Seed(1)));
            stock.AssignNewNetID(iddb, NetIDType.Master);
            iddb.InsertInventoryItemStruct(stock);
            stock.Quantity = 99;
            merchant.AcquireOrEquipInventoryItemStruct(stock);
            // 40 + 10 per point of healing, less 10.
            uint price = 30 + stock.vesselStruct.HealingValue * 10;

            for (int i = 0; i < 2; i++)
            {
                ActionFor(scene.game.category_merchant_buyFromMerchant, stock).ExecuteAction();
            }

            // Each purchase is charged separately, but the merchant's stack stays at 99.
            Assert.Equal(1000u - 2 * price, player.gold);
            Assert.Equal(99, stock.Quantity);
            Assert.Same(stock, Assert.Single(merchant.inventoryStruct.GetPotionStructs(iddb)));
            // Both purchases land on a single copy with its own net id, so the second purchase
            // adds to the first and the quantity is 2.
            SimpleItemStruct bought = Assert.Single(player.inventoryStruct.GetPotionStructs(iddb));
            Assert.NotEqual(stock.netID, bought.netID);
            Assert.Equal(player.netID, bought.parentInventoryNetID);
            Assert.Equal(2, bought.Quantity);
        }

        [Fact]
        public void TheForgePage_OffersEveryWeaponInEachOfItsElements()
        {
            var elements = new Element[] { scene.root.AddComponent<Element_Fire>(), scene.root.AddComponent<Element_Poison>() };
            for (int w = 0; w < 2; w++)
            {
                var weapon = CharacterScene.Add<Weapon>("weapon " + w);
                weapon.profile = weapon.gameObject.AddComponent<InventoryItemProfile>();
                // Weapon w gets w + 1 element pairs: weapon 0 has fire, weapon 1 has fire and
                // poison. That makes 1 + 2 = 3 forge entries.
                weapon.profile.itemNameElementPairs = new ItemNameElementPair[w + 1];
                for (int e = 0; e <= w; e++) { weapon.profile.itemNameElementPairs[e] = new ItemNameElementPair { element = elements[e] }; }
                scene.db.weapons.Add(weapon);
            }
            var forge = CharacterScene.Add<Category_Blacksmith_ForgeWeapon>("forge");

            forge.OnAwake();

            Assert.Equal(3, forge.Items.Count);
            // The entries run weapon by weapon and element by element, so the last one is weapon 1
            // in poison.
            var last = Assert.IsType<Action_Blacksmith_ForgeSpecificWeapon>(forge.Items[2].Action);
            Assert.Same(scene.db.weapons[1], last.weaponPrefab);
            Assert.Same(elements[1], last.element);
        }

        [Fact]
        public void OnlinePurchase_WaitsForTheHostsAnswer_AndBlocksASecondTransaction()
        {
            var app = App.Global;
            app.platform_genericDesktop = scene.root.AddComponent<Platform_GenericDesktop>();
            scene.device.mouse = scene.root.AddComponent<Mouse>();
            scene.game.option_hideMouseCursor = scene.root.AddComponent<Option_HideMouseCursor>();
            Network.Global = scene.root.AddComponent<Network>();
            var purchasing = scene.db2.gameState_purchasingItemFromMerchantOnline = scene.root.AddComponent<GameState_PurchasingItemFromMerchantOnline>();
            var selling = scene.db2.gameState_sellingItemToMerchantOnline = scene.root.AddComponent<GameState_SellingItemToMerchantOnline>();
            scene.device.OnAwake2();
            // The private isOnline field is set through reflection after OnAwake2, so trades go
            // through the online path.
            typeof(Device).GetField("isOnline", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(scene.device, true);

            CreatureStruct merchant = AddMerchant();
            CreatureStruct player = AddPlayer(1000);
            ShieldStruct own = scene.NewShield(10, scene.rarity1);
            // The player holds own and spare, so spare can be sold while own remains.
            ShieldStruct spare = scene.NewShield(10, scene.rarity1);
            player.AcquireOrEquipInventoryItemStruct(own, equip: true);
            player.AcquireOrEquipInventoryItemStruct(spare);
            ShieldStruct stock = scene.NewShield(10, scene.rarity1);
            merchant.AcquireOrEquipInventoryItemStruct(stock);

            // Online the purchase is only asked for: nothing moves until the host answers.
            ActionFor(scene.game.category_merchant_buyFromMerchant, stock).ExecuteAction();
            Assert.True(purchasing.IsOnStack);
            Assert.Equal(stock.netID, purchasing.itemNetID);
            Assert.Equal(1000u, player.gold);
            Assert.Equal(merchant.netID, stock.parentInventoryNetID);
            // While the purchase is waiting on the stack, a sale request does not start.
            ActionFor(scene.game.category_merchant_sellToMerchant, spare).ExecuteAction();
            Assert.False(selling.IsOnStack);

            // An answer about another item leaves the request waiting.
            ShieldStruct other = scene.NewShield(10, scene.rarity1);
            merchant.AcquireOrEquipInventoryItemStruct(other);
            // Each answer moves 160 gold, including the one for the other item. Only the answer
            // naming the item being waited for takes the purchasing state off the stack, leaving
            // 1000 - 160 - 160 = 680.
            Answer(scene.game, player.netID, other.netID);
            Assert.True(purchasing.IsOnStack);

            Answer(scene.game, player.netID, stock.netID);
            Assert.False(purchasing.IsOnStack);
            Assert.Equal(player.netID, stock.parentInventoryNetID);
            Assert.Equal(1000u - 160u - 160u, player.gold);

            // Now the sale can be asked for; online the merchant keeps no buyback owner.
            ActionFor(scene.game.category_merchant_sellToMerchant, spare).ExecuteAction();
            Assert.True(selling.IsOnStack);
            var writer = new NetDataWriter();
            // The sale message carries the player, the item and the merchant net ids. Handling it
            // moves the item and adds 80, giving 760.
            new NetworkStruct_NetID_NetID_NetID(player.netID, spare.netID, merchant.netID).AddBytesToWriter(writer);
            Network.Global.message_sellItemToMerchant.ProcessReceivedPacket(null, null, new NetDataReader(writer.CopyData()), scene.gameStruct);
            Assert.False(selling.IsOnStack);
            Assert.Equal(merchant.netID, spare.parentInventoryNetID);
            Assert.Equal(NetID.zero, spare.previousOwnerCreatureNetIDForBuyback);
            Assert.Equal(1000u - 160u - 160u + 80u, player.gold);
        }

        /// <summary>The purchase message as the host relays it, handled by this device.</summary>
        static void Answer(Game game, NetID creature, NetID item)
        {
            var writer = new NetDataWriter();
            new NetworkStruct_NetID_NetID(creature, item).AddBytesToWriter(writer);
            // The packet is read back from the writer's bytes and passed to the purchase message's
            // handler, with null for the first two arguments and the game's current struct.
            Network.Global.message_purchaseItemFromMerchant.ProcessReceivedPacket(null, null, new NetDataReader(writer.CopyData()), game.currentGameStruct);
        }
    }
}
