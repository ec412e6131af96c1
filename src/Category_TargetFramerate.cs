/*
 * Defines the target framerate submenu under the video options. Its label shows the current
 * TargetFramerate option value. Its description adds a colored warning while vertical sync is on.
 * On awake it creates one item per preset framerate and selects the one equal to
 * Application.targetFrameRate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_TargetFramerate : Category
    {
        public override CategoryID ID
        {
            get { return CategoryID.TargetFramerate; }
        }
        public override TabGroup ParentTabGroup
        {
            get { return db2.tabGroup_options; }
        }
        public override TabID ParentTabID
        {
            get { return TabID.Options_Video; }
        }
        public override Category ParentCategory
        {
            get { return game.GetCategory(CategoryID.VideoOptions); }
        }
        public override string Name
        {
            get { return GetString("Option_TargetFramerate"); }
        }

        public override string MenuItemName
        {
            get
            {
                Option option = game.GetOption(OptionID.TargetFramerate);
                string amountString = option.intAmount.ToTargetFrameRateAmountString();
                // The label reads "<Name>: " followed by the option's intAmount, formatted by
                // ToTargetFrameRateAmountString and wrapped in yellow.
                return New.StringBuilder(Name).AddColonAndSpace().Add(amountString.WrapAsYellow()).ToString();
            }
        }
        public override string RightPanelTitle
        {
            get
            {
                // The cast throws InvalidCastException if the option stored under TargetFramerate
                // is not an Option_TargetFramerate.
                Option_TargetFramerate option = (Option_TargetFramerate)game.GetOption(OptionID.TargetFramerate);
                return option.RightPanelTitle;
            }
        }
        public override string Description
        {
            get 
            {
                Option verticalSyncOption = game.GetOption(OptionID.VerticalSync);
                // While vertical sync is enabled, the warning is appended after a blank line,
                // wrapped in a rich-text color tag.
                if(verticalSyncOption.IsEnabled)
                {
                    return New.StringBuilder(GetString("Option_TargetFramerate_Description")).AddDoubleNewLine()
                        .Add("<color=#cc5600>")
                        .Add(GetString("Option_TargetFramerate_VsyncWarning"))
                        .Add("</color>")
                        .ToString();
                }
                else
                    return GetString("Option_TargetFramerate_Description");
            }
        }
        public override string BackString
        {
            get { return GetString("Menus_Back"); }
        }
        public override string ConfirmText
        {
            get { return String.AdjustWithThreeDots; }
        }
        public override InputDeviceGlyphProfile TouchscreenGlyphProfile
        {
            get { return db.glyphProfile_touchscreenCog; }
        }

        public override void OnAwake()
        {
            // Each value becomes one item, in this order.
            int[] fpsOptions = { 30, 60, 75, 80, 100, 120, 144, -1 };
            foreach(int fpsOption in fpsOptions)
            {
                CategoryItem item = CreateCategoryItem("target framerate amount", new Action_SetTargetFramerate(fpsOption));
                item.itemGroup = db2.categoryItemGroup_framerate;
                // For example, a current rate of 60 selects the second item. A rate that is not in
                // the array leaves nothing selected.
                if(Application.targetFrameRate == fpsOption)
                    SetSelectedItem(item);
            }
        }
    }
}
