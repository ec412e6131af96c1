/*
 * Lists main-story high score boards, one per difficulty from 1 to 4, all in the score boards
 * group. Activation sets rich presence and then notifies the platform.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_HighScores : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.HighScores; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_progress; } }
        public override TabID ParentTabID { get { return TabID.HighScores; } }
        public override bool IsAMainProgressCategory { get { return true; } }
        public override string Name { get { return GetString("HighScore_HighScores"); } }
        public override string Description { get { return GetString("HighScore_CategoryDescription"); } }
        public override string ConfirmText { get { return GetString("COMMON_View"); } }
        #endregion

        #region Virtual methods requiring override
        public override void OnAwake()
        {
            // Inclusive bounds give exactly four boards: difficulties 1, 2, 3 and 4.
            for (byte difficulty = 1; difficulty <= 4; difficulty++)
            {
                var boardID = new HighScoreBoardID(GameModeID.MainStory, difficulty);

                var action = new Action_ShowHighScoreBoard(boardID);
                var categoryItem = this.CreateCategoryItem("score board", action);

                // Every board goes into the same group.
                CategoryItemGroup categoryItemGroup = db2.categoryItemGroup_scoreBoards;

                categoryItem.itemGroup = categoryItemGroup;
            }
        }

        public override void OnBecameActiveCategory()
        {
            #region Special Presence
            if (platform.richPresenceModule != null)
                platform.richPresenceModule.SetBasicPresence(BasicPresence.ViewingHighScores);
            #endregion
            // Runs on every activation, after the presence update.
            platform.OnHighScoresCategoryBecameActiveCategory();
        }
        #endregion
    }
}
