/*
 * Scrollable inventory tab for blessings. It supplies localized title-bar strings and an
 * empty-page message. On activation it consumes its isDirty flag by storing a scrollbar Y position
 * of 0.
 */
using System.Text;

namespace Tallowmere2
{
    public class Category_Inventory_Blessings : ScrollableCategory
    {
        public bool isDirty;


        public override CategoryID ID => CategoryID.Inventory_Blessings;
        /// <summary>
        /// Built fresh on each read: the main line, a blank line, then a hint wrapped in rich-text
        /// size 16 and grey color tags.
        /// </summary>
        public override string EmptyCategoryMessage => New.StringBuilder(GetString("Blessing_YouHaveNotReceivedAnyBlessingsYet"))
            .AddDoubleNewLine()
            .Add("<size=16>")
            .Add("<color=#777777>")
            .Add(GetString("Blessing_PerhapsAKittenCouldHelpYouOut"))
            .Add("</color></size>")
            .ToString();
        public override TabGroup ParentTabGroup => db2.tabGroup_inventory;
        public override TabID ParentTabID => TabID.Inventory_Blessings;
        public override bool IsForPlayerInventory => true;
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
