/*
 * Inventory tab listing the current player's shields as view rows in the shields item group,
 * rebuilt on activation when isDirty is set or no rows exist.
 */
namespace Tallowmere2
{
    public class Category_Inventory_Shields : Category
    {
        public bool isDirty;


        public override CategoryID ID => CategoryID.Inventory_Shields;
        public override TabGroup ParentTabGroup => db2.tabGroup_inventory;
        public override TabID ParentTabID => TabID.Inventory_Shields;
        public override bool IsForPlayerInventory => true;
        public override string Name => GetString("Inventory_Shields");
        public override string BackString => GetString("Menus_Close");
        public override string ConfirmText => GetString("COMMON_View");


        public override void OnBecameActiveCategory()
        {
            if (isDirty || items.Count == 0)
            {
                isDirty = false;

                ClearItems();

                bool isBuying = false;
                // Shields come straight from the player's CreatureStruct.ShieldStructs rather than
                // from an inventory query with a NetIDDatabase; each row opens in self-managing
                // mode with isBuying false.
                foreach (ShieldStruct shieldStruct in canvasMenu.CurrentPlayer.playerStruct.CreatureStruct.ShieldStructs)
                {
                    CategoryItem newCategoryItem = CreateCategoryItem("shield", new Action_Inventory_ViewShieldStruct(shieldStruct, InventoryActionIntention.SelfManaging, isBuying));
                    newCategoryItem.itemGroup = db2.categoryItemGroup_shields;
                }
            }
        }
    }
}
