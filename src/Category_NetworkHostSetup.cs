/*
 * Runs the menu for setting up a hosted online game. Its four setup items are built once in Start
 * but stay hidden until relay servers have been retrieved. Until then the menu shows an empty list
 * with a status message, and an empty action that retrieves the servers. When the category becomes
 * active and online play is allowed, it starts a retrieval by pushing the retrieving-relay-servers
 * game state, unless one is already running or has finished. Before the items are shown, it fills
 * in a default game name if none is set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
    public class Category_NetworkHostSetup : Category
    {
        #region Variables (Private)
        private Action action;
        #endregion

        #region Base Methods (Private)
        /// <summary>
        /// The retrieval action must exist before anything reads EmptyAction. The items are built
        /// here once; the Items property decides whether they are visible.
        /// </summary>
        private void Start()
        {
            action = new Action_NetworkSetup_GetRelayServers();
            RebuildItems();
        }
        #endregion

        #region Properties
        public override CategoryID ID
        {
            get { return CategoryID.NetworkHostSetup; }
        }
        public Action Action
        {
            get { return action; }
        }
        public override bool IsAMainPlayCategory
        {
            get { return true; }
        }
        public override List<CategoryItem> Items
        {
            // While no relay servers are known, this returns an empty list instead of the real
            // one. That makes Count zero, so the empty message and EmptyAction are used. The built
            // items stay in place underneath.
            get { return gameState.relayServerStructs.Count > 0 ? items : dummyEmptyItemList; }
        }
        public override TabGroup ParentTabGroup
        {
            get { return db2.tabGroup_play; }
        }
        public override TabID ParentTabID
        {
            get { return TabID.Play_Host; }
        }
        private GameState_RetrievingRelayServers gameState
        {
            get { return db.gameState_retrievingRelayServers; }
        }
        /// <summary>
        /// Returned by Items in place of the real list; nothing here adds to it.
        /// </summary>
        private List<CategoryItem> dummyEmptyItemList = new List<CategoryItem>();

        public override Action EmptyAction
        {
            // When online play is not allowed, the empty state offers no action, only the reason
            // shown in EmptyCategoryMessage.
            get { return platform.UserIsAllowedToPlayOnline == false ? null : action; }
        }
        public override string EmptyCategoryMessage
        {
            get
            {
                // The checks run in priority order. For example, an offline device with a
                // retrieval still on the stack shows the "retrieving" text, because IsOnStack is
                // tested before HasInternet.
                if(platform.UserIsAllowedToPlayOnline == false)
                    return platform.NotAllowedToPlayOnlineReason;
                else if(gameState.IsOnStack)
                    return New.StringBuilder(GetString("Network_RetrievingServerList")).AddThreeDots().ToString();
                else if(device.HasInternet == false)
                    return New.StringBuilder(GetString("Network_YourDeviceAppearsToBeOffline")).AddDoubleNewLine().Add(GetString("Network_PleaseCheckYourInternetConnection")).ToString();
                else
                    return GetString("Network_NoRelayServersFound_Description");
            }
        }
        public override bool ShowLoadingSoul
        {
            get { return gameState.IsOnStack; }
        }
        #endregion

        #region Methods (Public) [Category Overrides]
        public override void OnBecameActiveCategory()
        {
            if(platform.UserIsAllowedToPlayOnline == false)
                return;
            // A retrieval that has finished and found no servers does not start again on its own.
            // The user can still retry through EmptyAction.
            if(gameState.IsOnStack == false && gameState.finished == false && Items.Count == 0) // if we're not already in the process of retrieving relay servers, also if we haven't actually finished retrieving relay servers (and found none), then retrieve relay servers
            {
                gameState.AddToStack();
                // This refreshes the panel so the loading soul and retrieving message appear at
                // once.
                canvasMenu.UpdateRightPanelAndButtons();
            }
            platform.richPresenceModule?.SetBasicPresence(BasicPresence.SettingUpOnlineGame);
        }
        public override void OnAboutToShowMenuItems()
        {
            // This fills in the name only when it is empty. It prefers the account's last used
            // dungeon name over the localized default.
            if(Has.Length(network.customString_gameName.theString) == false) // setting a default dungeon name
            {
                if(Has.Length(game.account.lastDungeonNameUsed) == true)
                    network.customString_gameName.theString = game.account.lastDungeonNameUsed;
                else
                    network.customString_gameName.theString = GetString("Network_DefaultDungeonName"); // player has never launched a server before
            }
        }
        #endregion

        #region Methods (Public) [Custom]
        /// <summary>
        /// Items are created in the order shown: server choice, game name, password, start.
        /// </summary>
        public override void RebuildItems()
        {
            ClearItems();
            CategoryItemGroup group = db.categoryItemGroup_onlineCoop;
            CreateCategoryItem("servers",       new Action_NetworkSetup_ShowRelayServerContextMenu()).itemGroup = group;
            CreateCategoryItem("edit game name",new Action_NetworkSetup_EditGameName()).itemGroup = group;
            CreateCategoryItem("password",      new Action_NetworkSetup_EditPassword()).itemGroup = group;
            CreateCategoryItem("start",         new Action_NetworkSetup_StartHosting()).itemGroup = group;
        }
        #endregion
    }
}
