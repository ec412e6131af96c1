/*
 * Builds the merchant's sell menu from the current player's inventory. Each entry opens a view of
 * one weapon, shield or potion with the Selling intention. When the category becomes active, the
 * list is rebuilt only if it is flagged dirty or currently empty.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Category_Merchant_SellToMerchant : Category
    {
        /// <summary>
        /// When true, the next activation throws away the item list and rebuilds it. The flag is
        /// cleared before the rebuild starts.
        /// </summary>
        public bool isDirty;

        public override CategoryID ID
        {
            get { return CategoryID.Merchant_SellToMerchant; }
        }
        public override TabGroup ParentTabGroup
        {
            get { return db2.tabGroup_merchant; }
        }
        public override TabID ParentTabID
        {
            get { return TabID.Merchant_SellToMerchant; }
        }
        public override string Name
        {
            get { return GetString("Merchant_Sell"); }
        }
        public override string ConfirmText
        {
            get { return GetString("Merchant_SellSomething"); }
        }
        public override string BackString
        {
            get { return GetString("COMMON_Leave"); }
        }

        public override void OnBecameActiveCategory()
        {
            // An empty list also forces a rebuild, so the first visit builds without the flag
            // being set. A player with nothing to sell gets a rebuild on every activation.
            if(isDirty || items.Count == 0)
            {
                isDirty = false;
                ClearItems();
                // The item lookups below need the creature's own NetID database.
                CreatureStruct myCreatureStruct = canvasMenu.CurrentPlayer.creature.creatureStruct;
                NetIDDatabase tempNetIDDatabase = myCreatureStruct.parentNetIDDatabase;
                // Passed as false to every view action built below.
                bool fromLoot = false;

                // create category items for each sellable weapon
                foreach (WeaponStruct weaponStruct in myCreatureStruct.inventoryStruct.GetWeaponStructs(tempNetIDDatabase))
                    CreateCategoryItem("weapon", new Action_Inventory_ViewWeaponStruct(weaponStruct, InventoryActionIntention.Selling, fromLoot)).itemGroup = db.categoryItemGroup_weapons;

                // create category items for each sellable shield
                foreach (ShieldStruct shieldStruct in myCreatureStruct.inventoryStruct.GetShieldStructs(tempNetIDDatabase))
                    CreateCategoryItem("shield", new Action_Inventory_ViewShieldStruct(shieldStruct, InventoryActionIntention.Selling, fromLoot)).itemGroup = db2.categoryItemGroup_shields;

                // create category items for each sellable potion
                foreach (SimpleItemStruct potionStruct in myCreatureStruct.inventoryStruct.GetPotionStructs(tempNetIDDatabase))
                    CreateCategoryItem("potion", new Action_Inventory_ViewSimpleItemStruct(potionStruct, InventoryActionIntention.Selling, fromLoot)).itemGroup = db2.categoryItemGroup_potions;
            }
        }
    }
}
