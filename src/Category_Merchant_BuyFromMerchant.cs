/*
 * Merchant buy tab listing the goods the merchant holds for sale: weapons, then shields, then
 * potions, read from the merchant's inventory through its NetIDDatabase. Rows are rebuilt on
 * activation when isDirty is set or no rows exist. Items whose buyback previous-owner ID is set
 * are excluded here; the buyback tab lists them for their previous owner.
 */
namespace Tallowmere2
{
    public class Category_Merchant_BuyFromMerchant : Category
    {
        public bool isDirty;


        public override CategoryID ID => CategoryID.Merchant_BuyFromMerchant;
        public override TabGroup ParentTabGroup => db2.tabGroup_merchant;
        public override TabID ParentTabID => TabID.Merchant_BuyFromMerchant;
        public override string Name => GetString("Merchant_Buy");
        public override string ConfirmText => GetString("Merchant_BrowseGoods");
        public override string BackString => GetString("COMMON_Leave");


        public override void OnBecameActiveCategory()
        {
            if (isDirty || items.Count == 0)
            {
                isDirty = false;

                ClearItems();

                // Depends on game.category_merchant.merchant having been assigned before this tab
                // is activated.
                CreatureStruct merchantStruct = game.category_merchant.merchant.creatureStruct;
                NetIDDatabase netIDDatabase = merchantStruct.parentNetIDDatabase;
                InventoryStruct merchantInventoryStruct = merchantStruct.inventoryStruct;

                // Every row here gets InventoryActionIntention.Buying together with isBuying
                // false, whereas the buyback tab passes true.
                bool isBuying = false;


                foreach (WeaponStruct weaponStruct in merchantInventoryStruct.GetWeaponStructs(netIDDatabase))
                {
                    // Only items whose previous-owner NetID has ushortValue 0 are listed; the
                    // buyback tab instead matches that NetID against the player's.
                    if (weaponStruct.previousOwnerCreatureNetIDForBuyback.ushortValue == 0)
                    {
                        CategoryItem newCategoryItem = CreateCategoryItem("weapon", new Action_Inventory_ViewWeaponStruct(weaponStruct, InventoryActionIntention.Buying, isBuying));
                        newCategoryItem.itemGroup = db.categoryItemGroup_weapons;
                    }
                }


                // Shields and potions use the same zero-owner test, each with its own item group.
                foreach (ShieldStruct shieldStruct in merchantInventoryStruct.GetShieldStructs(netIDDatabase))
                {
                    if (shieldStruct.previousOwnerCreatureNetIDForBuyback.ushortValue == 0)
                    {
                        CategoryItem newCategoryItem = CreateCategoryItem("shield", new Action_Inventory_ViewShieldStruct(shieldStruct, InventoryActionIntention.Buying, isBuying));
                        newCategoryItem.itemGroup = db2.categoryItemGroup_shields;
                    }
                }


                foreach (SimpleItemStruct potionStruct in merchantInventoryStruct.GetPotionStructs(netIDDatabase))
                {
                    if (potionStruct.previousOwnerCreatureNetIDForBuyback.ushortValue == 0)
                    {
                        CategoryItem newCategoryItem = CreateCategoryItem("potion", new Action_Inventory_ViewSimpleItemStruct(potionStruct, InventoryActionIntention.Buying, isBuying));
                        newCategoryItem.itemGroup = db2.categoryItemGroup_potions;
                    }
                }
            }
        }
    }
}
