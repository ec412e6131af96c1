/*
 * Builds the blacksmith's top-level menu with two entries. One opens the forge-weapon category.
 * The other upgrades a weapon for the player who was current when OnAwake ran.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_Blacksmith : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.Blacksmith; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override Category ParentCategory
        {
            // No parent category.
            get { return null; }
        }
        public override string Name { get { return GetString("CreatureBody_BlacksmithMatthias"); } }
        #endregion

        #region Virtual methods requiring override
        public override void OnAwake()
        {
            var category_forgeWeapon = game.GetCategory(CategoryID.Blacksmith_ForgeWeapon);
            this.CreateCategoryItem("forge weapon", new Action_ActivateCategory(category_forgeWeapon)).itemGroup = db2.categoryItemGroup_blacksmith;
            // CurrentPlayer is read once, during OnAwake, not each time the menu opens.
            this.CreateCategoryItem("upgrade weapon", new Action_Blacksmith_UpgradeWeapon(canvasMenu.CurrentPlayer)).itemGroup = db2.categoryItemGroup_blacksmith;
        }
        #endregion
    }
}
