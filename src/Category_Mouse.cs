/*
 * Defines the mouse options submenu under the input options tab. On awake it creates the items for
 * seven mouse-related options and then a reset item, all in one item group. Its back target
 * depends on how many human players there are.
 */
using UnityEngine;
using System;

namespace Tallowmere2
{
    public class Category_Mouse : Category
    {
        public override CategoryID ID
        {
            get { return CategoryID.Mouse; }
        }
        public override Category ParentCategory
        {
            // With more than one human player, going back leads to the per-player input category;
            // otherwise it leads to the shared input category.
            get { return game.TotalHumanPlayers > 1 ? game.category_inputForSpecificPlayer : game.category_input; }
        }
        public override TabGroup ParentTabGroup
        {
            get { return db2.tabGroup_options; }
        }
        public override TabID ParentTabID
        {
            get { return TabID.Options_Input; }
        }
        public override string Name
        {
            get { return GetString("Option_MouseOptions"); }
        }
        public override string MenuItemName
        {
            get { return New.StringBuilder(GetString("Option_Mouse")).AddThreeDots().ToString(); }
        }
        public override string Description
        {
            get { return GetString("Option_MouseOptions_Description"); }
        }
        public override string ConfirmText
        {
            get { return String.ConfigureWithThreeDots; }
        }
        public override string BackString
        {
            get { return GetString("Menus_Back"); }
        }
        public override InputDeviceGlyphProfile TouchscreenGlyphProfile
        {
            get { return db.glyphProfile_touchscreenCog; }
        }

        public override void OnAwake()
        {
            // Each option adds its own items to this category, in the order listed, so menu order
            // follows this array.
            foreach (OptionID optionID in new OptionID[]
            {
                OptionID.Mouse_LeftClick_Attack,
                OptionID.Mouse_RightClick_Shield,
                OptionID.Mouse_Wheel_WeaponSelector,
                OptionID.Mouse_Wheel_WeaponQuickSwap,
                OptionID.Mouse_Wheel_Menus,
                OptionID.HideMouseCursor,
                OptionID.Mouse_LockCursor
            })
                game.GetOption(optionID).CreateCategoryItemsForCategory(this, db.categoryItemGroup_mouse);
            // Added last, so it sits below every option. It resets only the Input_Mouse option
            // group.
            CreateCategoryItem("reset", new Action_ResetOptionGroup(OptionGroup.Input_Mouse)).itemGroup = db.categoryItemGroup_mouse;
        }
    }
}
