/*
 * Builds the audio options menu once, in OnAwake. It holds three volume items, the
 * low-health-chime option's items, and a reset item for the Audio option group.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_AudioOptions : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.AudioOptions; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_options; } }
        public override TabID ParentTabID { get { return TabID.Options_Audio; } }
        public override bool IsAMainOptionCategory { get { return true; } }
        public override string Breadcrumb { get { return GetString("Option_Audio"); } }
        public override string Name { get { return GetString("Option_AudioOptions"); } }
        public override string MenuItemName
        {
            // Built from Breadcrumb plus three dots, so the entry shows the short "Audio" label
            // rather than Name.
            get { return new StringBuilder().Add(Breadcrumb).AddThreeDots().ToString(); }
        }
        public override string Description { get { return GetString("Option_AudioOptions_Description"); } }
        public override string ConfirmText { get { return GetString("COMMON_Configure"); } }
        #endregion

        #region Virtual methods requiring override
        public override void OnAwake()
        {
            CreateCategoryItem("master volume", new Action_SetVolume(OptionID.MasterVolume)).itemGroup = db.categoryItemGroup_audio;
            CreateCategoryItem("music volume", new Action_SetVolume(OptionID.MusicVolume)).itemGroup = db.categoryItemGroup_audio;
            CreateCategoryItem("ambience volume", new Action_SetVolume(OptionID.AmbienceVolume)).itemGroup = db.categoryItemGroup_audio;
            // A null group is passed here, unlike the volume items, so the option's own items are
            // not placed in the audio group by this call.
            game.GetOption(OptionID.LowHealthChime).CreateCategoryItemsForCategory(this, null);

            // Created last; it resets every option in OptionGroup.Audio, not only the items above.
            CreateCategoryItem("reset", new Action_ResetOptionGroup(OptionGroup.Audio)).itemGroup = db.categoryItemGroup_audio;            
        }
        #endregion
    }
}
