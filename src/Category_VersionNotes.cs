/*
 * Defines the version notes tab. On awake it creates one item for each version that has notes and
 * whose GameObject is active. Activating the category sets rich presence to reading version notes.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Category_VersionNotes : Category
    {
        public override CategoryID ID
        {
            get { return CategoryID.VersionNotes; }
        }
        public override TabGroup ParentTabGroup
        {
            get { return db2.tabGroup_notes; }
        }
        public override TabID ParentTabID
        {
            get { return TabID.Notes_VersionNotes; }
        }
        public override bool IsAMainNotesCategory
        {
            get { return true; }
        }
        public override string Name
        {
            get { return GetString("Version_VersionNotes"); }
        }
        public override string Description
        {
            get { return GetString("Version_VersionNotes_Description"); }
        }
        public override string ConfirmText
        {
            get { return GetString("COMMON_View"); }
        }

        public override void OnAwake()
        {
            // Versions are taken in db2.versions order. Each item goes into that version's own
            // item group, not a shared one.
            foreach(Version version in db2.versions)
                if(version.HasNotes && version.gameObject.activeSelf)
                    CreateCategoryItem("version notes", new Action_ViewVersionNotes(version)).itemGroup = version.categoryItemGroup;
        }
        public override void OnBecameActiveCategory()
        {
            platform.richPresenceModule?.SetBasicPresence(BasicPresence.ReadingVersionNotes);
        }
    }
}
