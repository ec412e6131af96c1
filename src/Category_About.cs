/*
 * Builds the About menu: a game-info entry and several external-link entries, with one extra link
 * entry shown only in simplified Chinese. OnAwake, HardReset and OnLanguageChanged only set
 * isDirty. OnAboutToShowMenuItems runs on each show. It always refreshes rich presence and the
 * right-panel logo, but it clears and recreates the items only when isDirty is set. The list is
 * therefore rebuilt once after each language switch, with freshly looked-up strings.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_About : Category
    {
        /// <summary>
        /// Set by OnAwake, HardReset and OnLanguageChanged. Cleared only by the rebuild in
        /// OnAboutToShowMenuItems, so the item list is recreated at most once per change.
        /// </summary>
        private bool isDirty;

        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.About; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_notes; } }
        public override TabID ParentTabID { get { return TabID.Notes_About; } }

        public override bool IsAMainNotesCategory { get { return true; } }
        public override string Name { get { return GetString("Menus_MainMenu"); } }
        #endregion

        #region Virtual methods requiring override
        public override void HardReset()
        {
            // A hard reset does what OnAwake does: it marks the list for a rebuild on the next
            // show.
            OnAwake();
        }

        /// <summary>
        /// Only flags the list. The rebuild waits for the next OnAboutToShowMenuItems, so repeated
        /// language changes between shows cost a single rebuild.
        /// </summary>
        public void OnLanguageChanged()
        {
            isDirty = true;
        }

        public override void OnAwake()
        {
            isDirty = true;
        }

        public override void OnAboutToShowMenuItems()
        {
            #region Special Presence
            if (platform.richPresenceModule != null)
                platform.richPresenceModule.SetBasicPresence(BasicPresence.ViewingGameInfo);
            #endregion

            // Runs outside the dirty check, so the logo is reassigned on every show even when the
            // items are reused.
            canvasMenu.rightPanel_about_logo.sprite = game.GetBestAboutLogoSprite();

            if (isDirty)
            {
                isDirty = false;

                // Clearing first keeps a second rebuild from adding duplicate entries.
                ClearItems();
                {                  
                    CreateCategoryItem("about", new Action_ViewAboutGame()).itemGroup = db.categoryItemGroup_tallowmere2;

                    // Reference comparison with the database language asset; any other language
                    // skips this item entirely.
                    if (game.CurrentLanguage == db.language_chineseSimplified)
                    {
                        // No URL, title, description or button text is passed; only the logo is
                        // set here, and the title and description come from the overrides below.
                        var action = new Action_OpenURL(null, null, null , null, db.logo_qq);
                        action.titleOverride = "QQ";
                        action.descriptionOverride = New.StringBuilder
                        (
                            "欢迎加入《烛火地牢2：猫咪的诅咒》玩家交流群。").AddDoubleNewLine().Add
                            (
                                "加入QQ群：").Add("100000000".WrapAsBlue()
                            ).ToString();
                        CreateCategoryItem("qq", action).itemGroup = db.categoryItemGroup_tallowmere2;
                    }

                    // The title, description and button strings are resolved once, when the item
                    // is built. That is why a language change has to mark the list dirty for the
                    // new text to appear.
                    CreateCategoryItem("issue tracker", new Action_OpenURL("https://github.com/example-dev/Tallowmere2", db.GetLanguageString("Version_IssueTracker"), db.GetLanguageString("Version_IssueTracker_Description"), db.GetLanguageString("Version_OpenIssueTracker"), db.logo_gitHubMark)).itemGroup = db.categoryItemGroup_tallowmere2;
                    CreateCategoryItem("discord invite", new Action_OpenURL("https://game.example/discord", db.GetLanguageString("About_Discord"), db.GetLanguageString("About_Discord_Description"), db.GetLanguageString("About_Discord_Open"), db.logo_discord)).itemGroup = db.categoryItemGroup_tallowmere2;
                    CreateCategoryItem("twitter", new Action_OpenURL("https://twitter.com/ExampleGameDev", db.GetLanguageString("About_Twitter"), db.GetLanguageString("About_Twitter_Description"), db.GetLanguageString("About_Twitter_Open"), db.logo_twitter)).itemGroup = db.categoryItemGroup_tallowmere2;
                }
            }
        }
        #endregion
    }
}
