/*
 * Inventory tab listing the current player's runes, each as a view row in the runes item group,
 * with a localized message for the empty case. Rows are rebuilt from the inventory on activation
 * only when isDirty is set or no rows exist.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class Category_Inventory_Runes : Category
    {
        public bool isDirty;


        public override CategoryID ID => CategoryID.Inventory_Runes;
        public override TabGroup ParentTabGroup => db2.tabGroup_inventory;
        public override TabID ParentTabID => TabID.Inventory_Runes;
        public override bool IsForPlayerInventory => true;
        public override string EmptyCategoryMessage => GetString("Rune_YouHaveNotAcquiredAnyRunesYet");
        public override string Name => GetString("Rune_Runes");
        public override string BackString => GetString("Menus_Close");
        public override string ConfirmText => GetString("COMMON_View");


        public override void OnBecameActiveCategory()
        {
            // Having no runes leaves the list empty, so this branch runs and re-queries on every
            // activation until a rune is found.
            if (isDirty || items.Count == 0)
            {
                isDirty = false;

                ClearItems();

                CreatureStruct playerCreatureStruct = canvasMenu.CurrentPlayer.playerStruct.CreatureStruct;
                List<SimpleItemStruct> runes = playerCreatureStruct.inventoryStruct.GetRuneStructs(playerCreatureStruct.parentNetIDDatabase);
                if (runes.Count > 0)
                {
                    bool isBuying = false;
                    foreach (SimpleItemStruct rune in runes)
                    {
                        // Each row views the rune in self-managing mode with isBuying false.
                        CategoryItem newCategoryItem = CreateCategoryItem("rune item", new Action_Inventory_ViewSimpleItemStruct(rune, InventoryActionIntention.SelfManaging, isBuying));
                        newCategoryItem.itemGroup = db2.categoryItemGroup_runes;
                    }
                }
            }
        }
    }
}
