/*
 * Builds the video options menu from platform-dependent items and option-generated items. These
 * fall into video, UI and info groups, and a reset item comes last. The resolution item and the
 * fullscreen items appear only when the platform supports them.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Category_VideoOptions : Category
    {
        public override CategoryID ID
        {
            get { return CategoryID.VideoOptions; }
        }
        public override TabGroup ParentTabGroup
        {
            get { return db2.tabGroup_options; }
        }
        public override TabID ParentTabID
        {
            get { return TabID.Options_Video; }
        }
        public override bool IsAMainOptionCategory
        {
            get { return true; }
        }
        public override string Name
        {
            get { return GetString("Option_VideoOptions"); }
        }
        public override string ConfirmText
        {
            get { return GetString("COMMON_Configure"); }
        }
        public override void OnAwake()
        {
            // Without resolution support, the first item in the menu is the target framerate link.
            if(platform.supportsChangingScreenResolutions)
            {
                Category tempCategory = game.GetCategory(CategoryID.ScreenResolutions);
                CreateCategoryItem("screen resolutions", new Action_ActivateCategory(tempCategory)).itemGroup = db2.categoryItemGroup_video;
            }
            {
                Category tempCategory = game.GetCategory(CategoryID.TargetFramerate);
                    CreateCategoryItem("target framerate", new Action_ActivateCategory(tempCategory)).itemGroup = db2.categoryItemGroup_video;
            }
            CreateCategoryItem("anti-aliasing", new Action_SetAntiAliasing()).itemGroup = db2.categoryItemGroup_video;
            // The fullscreen items are added only where windowed mode is supported.
            if(platform.supportsWindowedMode)
                game.GetOption(OptionID.Fullscreen).CreateCategoryItemsForCategory(this, db2.categoryItemGroup_video);
            game.GetOption(OptionID.VerticalSync).CreateCategoryItemsForCategory(this, db2.categoryItemGroup_video);
            // These three items form the UI group, placed after the video group's items.
            CreateCategoryItem("ui scale", new Action_SetUIScale()).itemGroup = db2.categoryItemGroup_ui;
            CreateCategoryItem("horizontal bounds", new Action_SetScreenBounds(OptionID.ScreenBounds_Horizontal)).itemGroup = db2.categoryItemGroup_ui;
            CreateCategoryItem("vertical bounds", new Action_SetScreenBounds(OptionID.ScreenBounds_Vertical)).itemGroup = db2.categoryItemGroup_ui;

            game.GetOption(OptionID.ShowFPS).CreateCategoryItemsForCategory(this, db.categoryItemGroup_info);
            game.GetOption(OptionID.ShowPingBar).CreateCategoryItemsForCategory(this, db.categoryItemGroup_info);
            game.GetOption(OptionID.ShowBattery).CreateCategoryItemsForCategory(this, db.categoryItemGroup_info);
            // The reset item is created last, in the info group, and resets only the Video option
            // group.
            CreateCategoryItem("reset", new Action_ResetOptionGroup(OptionGroup.Video)).itemGroup = db.categoryItemGroup_info;
        }
    }
}
