/*
 * Inventory tab listing the current player's potions, one view row each in the potions item group.
 * Rows are rebuilt from the player's inventory on activation when isDirty is set or no rows exist;
 * otherwise the existing rows are kept.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class Category_Inventory_Potions : Category
    {
        public bool isDirty;


        public override CategoryID ID => CategoryID.Inventory_Potions;
        public override TabGroup ParentTabGroup => db2.tabGroup_inventory;
        public override TabID ParentTabID => TabID.Inventory_Potions;
        public override bool IsForPlayerInventory => true;
        public override string EmptyCategoryMessage => GetString("Inventory_NoPotions_Description");
        public override string Name => GetString("COMMON_Potions");
        public override string BackString => GetString("Menus_Close");
        public override string ConfirmText => GetString("COMMON_View");


        public override void OnBecameActiveCategory()
        {
            // With zero potions the list stays empty, so every activation re-enters this branch
            // and re-queries the inventory until a potion is found.
            if (isDirty || items.Count == 0)
            {
                isDirty = false;

                ClearItems();

                CreatureStruct playerCreatureStruct = canvasMenu.CurrentPlayer.playerStruct.CreatureStruct;
                List<SimpleItemStruct> potions = playerCreatureStruct.inventoryStruct.GetPotionStructs(playerCreatureStruct.parentNetIDDatabase);
                if (potions.Count > 0)
                {
                    foreach (SimpleItemStruct potion in potions)
                    {
                        bool isBuying = false;
                        // Rows open in self-managing mode with isBuying false, as on the other
                        // player inventory pages.
                        CategoryItem newCategoryItem = CreateCategoryItem("vessel", new Action_Inventory_ViewSimpleItemStruct(potion, InventoryActionIntention.SelfManaging, isBuying));
                        newCategoryItem.itemGroup = db2.categoryItemGroup_potions;
                    }
                }
            }
        }
    }
}
