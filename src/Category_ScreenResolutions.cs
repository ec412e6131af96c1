/*
 * Lists the platform's screen resolutions under the video options. On awake it creates one item
 * per resolution and selects the one that matches the current screen. When the resolution changes,
 * it only refreshes how the items look.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_ScreenResolutions : Category
    {
        public override CategoryID ID
        {
            get { return CategoryID.ScreenResolutions; }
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
            get { return GetString("Menus_ScreenResolution"); }
        }
        public override string BackString
        {
            get { return GetString("Menus_Back"); }
        }
        public override string Description
        {
            get { return GetString("Menus_ScreenResolution_Description"); }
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
            // Items follow the order of platform.Resolutions.
            foreach(Resolution resolution in platform.Resolutions)
                CreateResolutionItem(resolution);
        }

        private void CreateResolutionItem(Resolution resolution)
        {
            CategoryItem item = CreateCategoryItem("screen resolution", new Action_SetScreenResolution(resolution));
            item.itemGroup = db2.categoryItemGroup_resolution;
            // Only an exact match with Screen.currentResolution becomes the selected item. If
            // nothing matches, no selection is set here.
            if(resolution.EqualsResolution(Screen.currentResolution))
                SetSelectedItem(item);
        }
        /// <summary>
        /// The items are not rebuilt; redrawing their appearance is enough for the new current
        /// resolution to be shown.
        /// </summary>
        public override void OnScreenResolutionChanged()
        {
            canvasMenu.leftPanel.UpdateMenuItemAppearances();
        }
    }
}
