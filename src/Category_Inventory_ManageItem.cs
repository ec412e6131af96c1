/*
 * Context-menu category for one inventory item: SetVars stores the parent category and the item
 * and rebuilds a single equip row, and Name and ParentCategory read back those stored values.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Category_Inventory_ManageItem : Category
    {
        [Header("Category: ManageItem")]
        [SerializeField] private Category parentCategory;
        [SerializeField] private InventoryItemStruct itemStruct;


        public override bool IsForContextMenu => true;


        // --------------------------------- //


        public void SetVars(Category newParentCategory, InventoryItemStruct newItemStruct)
        {
            // Passing the same item again keeps the existing row and also leaves parentCategory
            // unchanged, even if a different parent is given.
            if (newItemStruct != itemStruct)
            {
                parentCategory = newParentCategory;
                itemStruct = newItemStruct;

                ClearItems();

                // The equip action receives the item together with its ParentCreatureStruct.
                CategoryItem equipItem = CreateCategoryItem("equip", new Action_Inventory_EquipItemStruct(itemStruct, itemStruct.ParentCreatureStruct));
                equipItem.itemGroup = itemStruct.CategoryItemGroup_Manage;
            }
        }


        // --------------------------------- //


        public override CategoryID ID => CategoryID.Inventory_ManageItem;
        public override Category ParentCategory => parentCategory;
        public override string Name => itemStruct.Name;
    }
}
