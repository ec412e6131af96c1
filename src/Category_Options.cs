/*
 * Defines the top-level options menu, which goes back to the main menu. On awake it creates six
 * items, each of which activates one options subcategory.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Category_Options : Category
    {
        public override CategoryID ID
        {
            get { return CategoryID.Options; }
        }
        public override Category ParentCategory
        {
            get { return game.GetCategory(CategoryID.MainMenu); }
        }
        public override string Name
        {
            get { return GetString("Menus_Options"); }
        }
        public override string Description
        {
            get { return GetString("Menus_Options_Description"); }
        }
        public override string ConfirmText
        {
            get { return GetString("COMMON_Configure"); }
        }

        /// <summary>
        /// Every item shares the options group and appears in the order created. tempCategory is
        /// reused for each target.
        /// </summary>
        public override void OnAwake()
        {
            CategoryItemGroup group = db.categoryItemGroup_options;
            Category tempCategory = game.GetCategory(CategoryID.Language);
                CreateCategoryItem("language",          new Action_ActivateCategory(tempCategory)).itemGroup = group;
            tempCategory = game.GetCategory(CategoryID.AudioOptions);
                CreateCategoryItem("audio options",     new Action_ActivateCategory(tempCategory)).itemGroup = group;
            tempCategory = game.GetCategory(CategoryID.VideoOptions);
                CreateCategoryItem("video options",     new Action_ActivateCategory(tempCategory)).itemGroup = group;
            // The input category is taken from game.category_input instead of being looked up by
            // ID.
            tempCategory = game.category_input;
                CreateCategoryItem("input",             new Action_ActivateCategory(tempCategory)).itemGroup = group;
            tempCategory = game.GetCategory(CategoryID.CosmeticOptions);
                CreateCategoryItem("cosmetic options",  new Action_ActivateCategory(tempCategory)).itemGroup = group;
            tempCategory = game.GetCategory(CategoryID.AdvancedOptions);
                CreateCategoryItem("advanced options",  new Action_ActivateCategory(tempCategory)).itemGroup = group;
        }
    }
}
