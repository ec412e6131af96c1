/*
 * Merchant buyback tab listing items the merchant holds whose previous owner is the current
 * player's creature, in the order potions, weapons, shields. Rows are rebuilt on activation when
 * isDirty is set or no rows exist, and a localized message covers the case with none.
 */
namespace Tallowmere2
{
    public class Category_Merchant_BuybackFromMerchant : Category
    {
        public bool isDirty;


        public override CategoryID ID => CategoryID.Merchant_BuybackFromMerchant;
        public override TabGroup ParentTabGroup => db2.tabGroup_merchant;
        public override TabID ParentTabID => TabID.Merchant_Buyback;
        public override string EmptyCategoryMessage => GetString("Merchant_NoItemsAreCurrentlyAvailableForBuyback");
        public override string Name => GetString("Merchant_Buyback");
        public override string Description => GetString("Merchant_Buyback_Description");
        public override string BackString => GetString("COMMON_Leave");


        public override void OnBecameActiveCategory()
        {
            // With nothing to buy back the list stays empty, so each activation re-scans the
            // merchant inventory.
            if (isDirty || items.Count == 0)
            {
                isDirty = false;

                ClearItems();

                // All three lookups go through the merchant's NetIDDatabase and
                // game.category_merchant.merchant, which must be assigned first.
                NetIDDatabase netIDDatabase = game.category_merchant.merchant.creatureStruct.parentNetIDDatabase;
                // Each item's previousOwnerCreatureNetIDForBuyback is compared against this NetID,
                // so items recorded under another creature are not shown to the current player.
                NetID playerCreatureID = canvasMenu.CurrentPlayer.creature.creatureStruct.netID;

                // Rows here pass isBuying true with InventoryActionIntention.Buying, unlike the
                // buy tab's false.
                bool isBuying = true;


                foreach (SimpleItemStruct potionStruct in game.category_merchant.merchant.creatureStruct.inventoryStruct.GetPotionStructs(netIDDatabase))
                {
                    // Only items whose recorded previous owner equals the current player's
                    // creature NetID get a row; the same test is repeated for weapons and shields
                    // below.
                    if (potionStruct.previousOwnerCreatureNetIDForBuyback == playerCreatureID)
                    {
                        CategoryItem newCategoryItem = CreateCategoryItem("potion", new Action_Inventory_ViewSimpleItemStruct(potionStruct, InventoryActionIntention.Buying, isBuying));
                        newCategoryItem.itemGroup = db2.categoryItemGroup_potions;
                    }
                }


                foreach (WeaponStruct weaponStruct in game.category_merchant.merchant.creatureStruct.inventoryStruct.GetWeaponStructs(netIDDatabase))
                {
                    if (weaponStruct.previousOwnerCreatureNetIDForBuyback == playerCreatureID)
                    {
                        CategoryItem newCategoryItem = CreateCategoryItem("weapon", new Action_Inventory_ViewWeaponStruct(weaponStruct, InventoryActionIntention.Buying, isBuying));
                        newCategoryItem.itemGroup = db.categoryItemGroup_weapons;
                    }
                }


                foreach (ShieldStruct shieldStruct in game.category_merchant.merchant.creatureStruct.inventoryStruct.GetShieldStructs(netIDDatabase))
                {
                    if (shieldStruct.previousOwnerCreatureNetIDForBuyback == playerCreatureID)
                    {
                        CategoryItem newCategoryItem = CreateCategoryItem("shield", new Action_Inventory_ViewShieldStruct(shieldStruct, InventoryActionIntention.Buying, isBuying));
                        newCategoryItem.itemGroup = db2.categoryItemGroup_shields;
                    }
                }
            }
        }
    }
}
