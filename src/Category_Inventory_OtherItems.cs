/*
 * Inventory page listing a skull-token row and one row per eligible simple item. Rows are rebuilt
 * on activation when isDirty is set or the list is empty. Because the skull-token row is always
 * added, a built list is reused until isDirty is set again.
 */
namespace Tallowmere2
{
    public class Category_Inventory_OtherItems : Category
    {
        public bool isDirty;


        public override CategoryID ID => CategoryID.Inventory_OtherItems;
        public override Category ParentCategory => game.GetCategory(CategoryID.Inventory);
        public override string Name => GetString("Inventory_OtherItems");
        public override string ConfirmText => GetString("COMMON_View");


        public override void OnBecameActiveCategory()
        {
            if (isDirty || items.Count == 0)
            {
                isDirty = false;

                ClearItems();

                CategoryItem newCategoryItem;
                bool isBuying = false;
                // This row keeps no itemGroup, since newCategoryItem is reassigned before any
                // group is set.
                newCategoryItem = CreateCategoryItem("skull tokens", new Action_Inventory_ViewSimpleItemStruct(game.account.skullTokens, InventoryActionIntention.SelfManaging, isBuying));


                CreatureStruct playerCreatureStruct = canvasMenu.CurrentPlayer.playerStruct.CreatureStruct;
                foreach (InventoryItemID itemID in db.simpleItemIDs)
                {
                    SimpleItemStruct simpleItemStructReference = db.GetSimpleItemStructPrefabByID(itemID);

                    // Runes and potions are listed by their own inventory pages; those and
                    // account-based items are skipped here.
                    if (!simpleItemStructReference.IsRune &&
                        !simpleItemStructReference.IsPotion &&
                        !simpleItemStructReference.IsAccountBased)
                    {
                        SimpleItemStruct simpleItemStruct = playerCreatureStruct.inventoryStruct.GetSimpleItemStructWithItemID(itemID, playerCreatureStruct.parentNetIDDatabase);
                        // When the player holds none of this item the database prefab is shown
                        // instead, so every eligible item gets a row whether owned or not.
                        if (simpleItemStruct == null)
                            newCategoryItem = CreateCategoryItem("simple item", new Action_Inventory_ViewSimpleItemStruct(simpleItemStructReference, InventoryActionIntention.SelfManaging, isBuying));
                        else
                            newCategoryItem = CreateCategoryItem("simple item", new Action_Inventory_ViewSimpleItemStruct(simpleItemStruct, InventoryActionIntention.SelfManaging, isBuying));

                        newCategoryItem.itemGroup = db2.categoryItemGroup_items;
                    }
                }
            }
        }
    }
}
