using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// Inventory menu with no parent; it closes when the player's inventory toggle is pressed.
    /// </summary>
    public class Category_Inventory : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.Inventory; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.

        public override bool ShouldBeClosed(Player player)
        {            
            return player.toggleInventoryMenu.isDown;
        }

        public override Category ParentCategory
        {
            get { return null; }
        }
        public override string Name { get { return GetString("Inventory_Inventory"); } }
        #endregion
    }
}
