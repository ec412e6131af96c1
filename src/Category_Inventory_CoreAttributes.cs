/*
 * Scrollable inventory tab for core attributes with localized labels; when isDirty is set, the
 * next activation clears the flag and stores a scrollbar Y position of 0.
 */
namespace Tallowmere2
{
    public class Category_Inventory_CoreAttributes : ScrollableCategory
    {
        public bool isDirty;


        public override CategoryID ID => CategoryID.Inventory_CoreAttributes;
        public override TabGroup ParentTabGroup => db2.tabGroup_inventory;
        public override TabID ParentTabID => TabID.Inventory_CoreAttributes;
        public override bool IsForPlayerInventory => true;
        public override string Name => GetString("CoreAttribute_CoreAttributes");
        /// <summary>
        /// Description reuses the same localization key as Name.
        /// </summary>
        public override string Description => GetString("CoreAttribute_CoreAttributes");
        public override string BackString => GetString("Menus_Close");
        public override string ConfirmText => GetString("COMMON_View");


        public override void OnBecameActiveCategory()
        {
            if (isDirty)
            {
                // The flag is cleared before storing, so later activations keep whatever position
                // was saved since.
                isDirty = false;
                RememberScrollbarYPosition(0);
            }
        }
    }
}
