/*
 * Fills the advanced options menu once, in OnAwake, group by group. Network stress-test items come
 * first, added only when both local dev flags are on. They are followed by saving, social
 * presence, analytics, deletion prompts, and a debug log entry. Platform capability flags decide
 * whether the reset-task-progress and debug-log items appear.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_AdvancedOptions : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.AdvancedOptions; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_options; } }
        public override TabID ParentTabID { get { return TabID.Options_Advanced; } }
        public override bool IsAMainOptionCategory { get { return true; } }
        public override string Name { get { return GetString("Option_AdvancedOptions"); } }
        #endregion

        #region Virtual methods requiring override
        public override void OnAwake()
        {
            var localSettings = app.localSettings;
            // Both flags are required. NetworkStressTester.Create runs before the items because
            // they take their group from NetworkStressTester.Global.catGroup.
            if (localSettings.networkStressTesting && localSettings.useDevCommandServers)
            {
                // Create Stress Tester script
                NetworkStressTester.Create();

                this.CreateCategoryItem("stress test - adjust client count", new Action_NetworkStressTest_AdjustClientCount()).itemGroup = NetworkStressTester.Global.catGroup;
                this.CreateCategoryItem("stress test - adjust delay between sends", new Action_NetworkStressTest_AdjustDelayBetweenSends()).itemGroup = NetworkStressTester.Global.catGroup;
                this.CreateCategoryItem("stress test - adjust messages per frame", new Action_NetworkStressTest_AdjustMessagesPerFrame()).itemGroup = NetworkStressTester.Global.catGroup;
            }

            // Option objects create their own items and place them in the group passed in.
            game.option_autoSave.CreateCategoryItemsForCategory(this, db.categoryItemGroup_saving);

            game.GetOption(OptionID.UseRichPresence_Steam).CreateCategoryItemsForCategory(this, db.categoryItemGroup_social);
            game.GetOption(OptionID.UseRichPresence_Discord).CreateCategoryItemsForCategory(this, db.categoryItemGroup_social);

            game.option_shareAnonymousStatsWithDev.CreateCategoryItemsForCategory(this, db.categoryItemGroup_analytics);
            game.option_shareErrorsWithDev.CreateCategoryItemsForCategory(this, db.categoryItemGroup_analytics);

            this.CreateCategoryItem("delete saved games", new Action_PromptToDeleteSavedGames()).itemGroup = db.categoryItemGroup_obliterate;
            this.CreateCategoryItem("delete high scores", new Action_PromptToDeleteHighScores()).itemGroup = db.categoryItemGroup_obliterate;
            // Offered only on platforms that support resetting task progress; elsewhere the
            // obliterate group holds just the two delete prompts.
            if (platform.SupportsResettingTaskProgress)
                this.CreateCategoryItem("reset task progress", new Action_PromptToResetTaskProgress()).itemGroup = db.categoryItemGroup_obliterate;

            // Added only when the platform supports the dev console.
            if (platform.supportsDevConsole)
                this.CreateCategoryItem("show debug log", new Action_ShowDebugLog()).itemGroup = db.categoryItemGroup_debug;
        }
        #endregion
    }
}
