/*
 * Scrollable inventory tab for the journal; when isDirty is set, the next activation clears it and
 * stores a scrollbar Y position of 0, otherwise the stored position is left alone.
 */
namespace Tallowmere2
{
    public class Category_Inventory_Journal : ScrollableCategory
    {
        public bool isDirty;


        public override CategoryID ID => CategoryID.Inventory_Journal;
        public override TabGroup ParentTabGroup => db2.tabGroup_inventory;
        public override TabID ParentTabID => TabID.Inventory_Journal;
        public override bool IsForPlayerInventory => true;
        public override string Name => GetString("Journal_Journal");
        public override string BackString => GetString("Menus_Close");


        public override void OnBecameActiveCategory()
        {
            if (isDirty)
            {
                isDirty = false;
                RememberScrollbarYPosition(0);
            }
        }
    }
}
