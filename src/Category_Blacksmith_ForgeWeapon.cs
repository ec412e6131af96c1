/*
 * Builds the forge menu under the blacksmith: one item per weapon per item-name element pair. For
 * example, 3 weapons with 2 pairs each give 6 items, all in the weapons group.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_Blacksmith_ForgeWeapon : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.Blacksmith_ForgeWeapon; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override Category ParentCategory
        {
            // Back navigation returns to the blacksmith category.
            get { return game.category_blacksmith; }
        }
        public override string Name { get { return GetString("Blacksmith_ForgeWeapon"); } }
        #endregion

        #region Virtual methods requiring override
        public override void OnAwake()
        {
            foreach (var weapon in db.weapons)
            {
                foreach (var pair in weapon.profile.itemNameElementPairs)
                {                    
                    // The same weapon appears once for each element in its profile's pairs.
                    CreateCategoryItem("weapon", new Action_Blacksmith_ForgeSpecificWeapon(weapon, pair.element)).itemGroup = db.categoryItemGroup_weapons;
                }
            }
        }
        #endregion
    }
}
