/*
 * Lists joinable online games. The fetch runs as a game state from the database that is pushed
 * onto a stack; while it is on the stack, the loading indicator and a "retrieving" message show.
 * Activation starts a fetch only when the user may play online and no fetch is running or
 * finished, and only if the list is empty or dirty. RebuildItems turns the state's gameHeartbeats
 * into join items. MakeDirty makes the next activation drop old heartbeats and fetch again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_InternetGames : Category
    {
        private bool isDirty;
        /// <summary>
        /// Shared by the refresh button and the empty-list action; null until Start runs.
        /// </summary>
        private Action action;

        public void MakeDirty()
        {
            isDirty = true;
            // Clearing finished lifts the guard in ClearItemsAndBeginGettingNewGameHeartbeats,
            // which would otherwise block every new fetch.
            if (gameState.finished)
                gameState.finished = false;
        }

        private void Start()
        {
            action = new Action_RetrieveInternetGamesList();
        }

        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.InternetGames; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override bool IsAMainPlayCategory { get { return true; } }
        /// <summary>
        /// The refresh button is hidden while the list is empty, where EmptyAction offers the same
        /// action instead.
        /// </summary>
        public override bool ShowRefreshButton { get { return items.Count > 0; } }
        public override Action RefreshButtonAction
        {
            get { return action; }
        }
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_play; } }
        public override TabID ParentTabID { get { return TabID.Play_Join; } }

        public override Action EmptyAction
        {
            get
            {
                // No retry action is offered when the user may not play online.
                if (!platform.UserIsAllowedToPlayOnline)
                    return null;

                return action;
            }
        }

        private GameState_RetrievingInternetGameList gameState
        {
            get
            {
                return db.gameState_retrievingInternetGameList;
            }
        }
        public override string EmptyCategoryMessage
        {
            get
            {
                // Message priority: the not-allowed reason, then "retrieving" while fetching, then
                // offline, then no games found.
                if (!platform.UserIsAllowedToPlayOnline)
                    return platform.NotAllowedToPlayOnlineReason;

                if (gameState.IsOnStack)
                    return New.StringBuilder(GetString("Network_RetrievingListOfGames")).AddThreeDots().ToString();
                else if (!device.HasInternet)
                    return New.StringBuilder(GetString("Network_YourDeviceAppearsToBeOffline")).AddDoubleNewLine().Add(GetString("Network_PleaseCheckYourInternetConnection")).ToString();

                return GetString("Network_NoOnlineGamesFound");
            }
        }
        public override bool ShowLoadingSoul
        {
            get { return gameState.IsOnStack; }
        }
        #endregion

        #region Virtual methods requiring override
        public override void OnBecameActiveCategory()
        {
            // Without online permission, neither a fetch nor a presence update happens.
            if (!platform.UserIsAllowedToPlayOnline)
                return;

            ClearItemsAndBeginGettingNewGameHeartbeats();
            #region Special Presence
            if (platform.richPresenceModule != null)
                platform.richPresenceModule.SetBasicPresence(BasicPresence.BrowsingOnlineGames);
            #endregion
        }

        private void ClearItemsAndBeginGettingNewGameHeartbeats()
        {
            if (!platform.UserIsAllowedToPlayOnline) return;

            // A running or finished fetch blocks a new one; only MakeDirty resets finished.
            if (!gameState.IsOnStack && !gameState.finished)
            {
                if (items.Count == 0 || isDirty)
                {
                    if (isDirty)
                    {
                        isDirty = false;
                        // Old heartbeats are discarded only for a dirty refresh.
                        gameState.gameHeartbeats.Clear();
                    }
                    gameState.AddToStack();
                    // The panel is refreshed right after the push, so ShowLoadingSoul and the
                    // retrieving message take effect at once.
                    canvasMenu.UpdateRightPanelAndButtons();
                }
            }
        }

        public override void RebuildItems()
        {
            this.ClearItems();
            foreach (var gameHeartbeat in gameState.gameHeartbeats)
            {
                bool showGameDetailsOnHighlight = true;
                var categoryItem = this.CreateCategoryItem("game heartbeat", new Action_JoinInternetGame(gameHeartbeat, showGameDetailsOnHighlight));

                // Games whose dungeon has begun go under "in progress"; the rest go under "just
                // starting".
                categoryItem.itemGroup = gameHeartbeat.DungeonHasBegun ? db2.categoryItemGroup_inProgress : db2.categoryItemGroup_justStarting;
            }
        }
        #endregion
    }
}
