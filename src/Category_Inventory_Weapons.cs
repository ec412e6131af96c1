/*
 * Inventory tab listing the current player's weapons as view rows in the weapons item group,
 * rebuilt on activation when isDirty is set or no rows exist.
 */
namespace Tallowmere2
{
    public class Category_Inventory_Weapons : Category
    {
        public bool isDirty;


        public override CategoryID ID => CategoryID.Inventory_Weapons;
        public override TabGroup ParentTabGroup => db2.tabGroup_inventory;
        public override TabID ParentTabID => TabID.Inventory_Weapons;
        public override bool IsForPlayerInventory => true;
        public override string Name => GetString("Inventory_Weapons");
        public override string BackString => GetString("Menus_Close");
        public override string ConfirmText => GetString("COMMON_View");


        public override void OnBecameActiveCategory()
        {
            // A player with no weapons leaves the list empty, so every activation re-enters this
            // branch.
            if (isDirty || items.Count == 0)
            {
                isDirty = false;

                ClearItems();

                bool isBuying = false;
                // Weapons come from CreatureStruct.WeaponStructs in that collection's order.
                foreach (WeaponStruct weaponStruct in canvasMenu.CurrentPlayer.playerStruct.CreatureStruct.WeaponStructs)
                {
                    // Rows open in self-managing mode with isBuying false.
                    CategoryItem newCategoryItem = CreateCategoryItem("weapon", new Action_Inventory_ViewWeaponStruct(weaponStruct, InventoryActionIntention.SelfManaging, isBuying));
                    newCategoryItem.itemGroup = db.categoryItemGroup_weapons;
                }
            }
        }
    }
}
