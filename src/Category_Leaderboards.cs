/*
 * Leaderboard page that builds five filter groups once in OnAwake: version, player mode, game
 * mode, attack mode and scope. On activation it registers them as menu filters and, when it has no
 * rows, asks the platform's entry fetcher for entries matching the current filters.
 * LeaderboardFromFilters turns the selected filters into a Leaderboard, and EmptyCategoryMessage
 * reports the demo, loading or no-entries state. Setting isDirty clears the rows so the next
 * activation fetches again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    public class Category_Leaderboards : Category
    {
        private FilterGroup filterGroup_version;
        private FilterGroup filterGroup_players;
        private FilterGroup filterGroup_gameMode;
        private FilterGroup filterGroup_attackMode;
        /// <summary>
        /// Unlike the other groups this one is public, and its choice is not part of the
        /// Leaderboard built by LeaderboardFromFilters.
        /// </summary>
        public FilterGroup filterGroup_scope;

        [Header("Assigned @ Runtime")]
        public bool isDirty;


        public override CategoryID ID => CategoryID.Leaderboards;
        public override TabGroup ParentTabGroup => db2.tabGroup_progress;
        public override TabID ParentTabID => TabID.Leaderboards;
        public override bool IsAMainProgressCategory => true;
        public override bool UsesMenuItemCanvasGroup => true;


        public override void OnAwake()
        {
            #region Version Filters

            // Versions are de-duplicated by their GetString_BigDotMedium text: when several
            // versions display the same string, only the first in db2.versions gets a filter.
            HashSet<string> versionsAdded = new HashSet<string>();
            List<VersionStruct> versionStructs = new List<VersionStruct>();

            foreach (Version version in db2.versions)
            {
                string displayString = version.versionStruct.GetString_BigDotMedium();
                if (!versionsAdded.Contains(displayString))
                {
                    versionsAdded.Add(displayString);
                    versionStructs.Add(version.versionStruct);
                }
            }

            Filter[] filters_versions = new Filter[versionStructs.Count];
            for (int i = 0; i < versionStructs.Count; i++)
            {
                filters_versions[i] = new Filter_Version(versionStructs[i]);
            }

            filterGroup_version = new FilterGroup(db.GetLanguageString("Version_Version"), filters_versions, FilterGroupType.Leaderboards);

            #endregion

            #region Filters - Players

            // Seven player-mode filters: singleplayer with 1, and couch and network co-op each
            // with 2, 3 and 4 players.
            Filter[] filters_players = new Filter[7]
            {
                new Filter_PlayerMode(GameSetupMode.Singleplayer, 1),

                new Filter_PlayerMode(GameSetupMode.CouchCoop, 2),
                new Filter_PlayerMode(GameSetupMode.CouchCoop, 3),
                new Filter_PlayerMode(GameSetupMode.CouchCoop, 4),

                new Filter_PlayerMode(GameSetupMode.NetworkCoop, 2),
                new Filter_PlayerMode(GameSetupMode.NetworkCoop, 3),
                new Filter_PlayerMode(GameSetupMode.NetworkCoop, 4),
            };

            filterGroup_players = new FilterGroup(db.GetLanguageString("Leaderboards_PlayerMode"), filters_players, FilterGroupType.Leaderboards);

            #endregion

            #region Filters - Game Mode

            // Only the main story mode is offered, so this group has one filter.
            Filter[] filters_gameMode = new Filter[]
            {
                new Filter_GameMode(GameModeID.MainStory),
            };

            filterGroup_gameMode = new FilterGroup(db.GetLanguageString("GameSetup_GameMode"), filters_gameMode, FilterGroupType.Leaderboards);

            #endregion

            #region Filters - Attack Mode

            // RoomAttack with 0, then six TimeAttack filters with 10 through 60 in steps of 10.
            Filter[] filters_attackMode = new Filter[]
            {
                new Filter_AttackMode(LeaderboardAttackMode.RoomAttack, 0),

                new Filter_AttackMode(LeaderboardAttackMode.TimeAttack, 10),
                new Filter_AttackMode(LeaderboardAttackMode.TimeAttack, 20),
                new Filter_AttackMode(LeaderboardAttackMode.TimeAttack, 30),
                new Filter_AttackMode(LeaderboardAttackMode.TimeAttack, 40),
                new Filter_AttackMode(LeaderboardAttackMode.TimeAttack, 50),
                new Filter_AttackMode(LeaderboardAttackMode.TimeAttack, 60),
            };

            filterGroup_attackMode = new FilterGroup(db.GetLanguageString("Leaderboards_AttackMode"), filters_attackMode, FilterGroupType.Leaderboards);

            #endregion

            #region Filters - Scope

            Filter[] filters_scope = new Filter[]
            {
                new Filter_LeaderboardScope(LeaderboardScope.Global),
                new Filter_LeaderboardScope(LeaderboardScope.GlobalAroundUser),
                new Filter_LeaderboardScope(LeaderboardScope.Friends),
            };

            filterGroup_scope = new FilterGroup(db.GetLanguageString("Leaderboards_Entries"), filters_scope, FilterGroupType.Leaderboards);

            #endregion
        }


        /// <summary>
        /// Recomputed on each read. Demo builds always get the leaderboards-disabled text.
        /// Otherwise a loading text is shown while the fetcher exists and is fetching, else the
        /// no-entries text.
        /// </summary>
        public override string EmptyCategoryMessage
        {
            get
            {
                if (app.isDemo)
                {
                    return New.StringBuilder(GetString("Demo_SteamLeaderboardsNotEnabledForDemo"))
                        .AddDoubleNewLine()
                        .Add(GetString("Demo_PleaseCheckBackInTheEarlyAccessVersion"))
                        .ToString();
                }
                else
                {
                    LeaderboardEntryFetcher entryFetcher = platform.leaderboardEntryFetcher;
                    if (entryFetcher && entryFetcher.IsFetching)
                        return New.StringBuilder(GetString("Leaderboards_LoadingEntries")).AddThreeDots().ToString();

                    return GetString("Leaderboards_NoEntriesFoundForThisLeaderboard");
                }
            }
        }


        public override void OnBecameActiveCategory()
        {
            // Rich presence is skipped in demo builds, and the null-conditional call does nothing
            // when no presence module exists.
            if (!app.isDemo)
                platform.richPresenceModule?.SetBasicPresence(BasicPresence.BrowsingLeaderboards);


            // PrepForMenuFilterGroup runs on every activation. The filters are created only when
            // the canvas reports none, in a fixed order that lastMenuFilterIndex indexes into via
            // currentMenuFilters.
            canvasMenu.PrepForMenuFilterGroup(filterGroup_version);
            if (!canvasMenu.HasMenuFilters)
            {
                canvasMenu.CreateMenuFilter(filterGroup_version, this);
                canvasMenu.CreateMenuFilter(filterGroup_players, this);
                canvasMenu.CreateMenuFilter(filterGroup_gameMode, this);
                canvasMenu.CreateMenuFilter(filterGroup_attackMode, this);
                canvasMenu.CreateMenuFilter(filterGroup_scope, this);
            }


            // Clearing here drops the count to zero, so the block below requests a new fetch on
            // this same activation.
            if (isDirty)
            {
                isDirty = false;
                ClearItems();
            }


            if (items.Count == 0)
            {
                LeaderboardEntryFetcher entryFetcher = platform.leaderboardEntryFetcher;
                // Without a fetcher nothing is requested and the list stays empty.
                if (entryFetcher)
                {
                    // After a fetch that found no entries, no new fetch is started; only a missing
                    // current menu filter is restored from lastMenuFilterIndex.
                    if (entryFetcher.justFetched_noEntriesFound)
                    {
                        if (!canvasMenu.currentMenuFilter)
                            canvasMenu.SetCurrentMenuFilter(canvasMenu.currentMenuFilters[lastMenuFilterIndex]);
                    }
                    else
                    {
                        // Otherwise the fetcher is asked for the leaderboard matching the current
                        // filter selections.
                        entryFetcher.FetchEntriesForNewLeaderboard(LeaderboardFromFilters);
                    }
                }
            }
            else
            {
                // With rows present, the entries-info text in the left panel is made active.
                canvasMenu.leftPanel.text_leaderboard_entriesInfo.SetActiveIfNeeded();
            }


            // Demo builds hide the filter loading indicator after the steps above.
            if (app.isDemo)
                canvasMenu.FilterLoadingSoul.SetInactiveIfNeeded();
        }


        /// <summary>
        /// Builds a new Leaderboard on each read from the current version, game mode, player mode
        /// and count, attack mode and room target, with LeaderboardDateType.NoDate and null as the
        /// last argument; the scope filter is not used.
        /// </summary>
        public Leaderboard LeaderboardFromFilters => new Leaderboard(
            filterGroup_version.CurrentFilter.VersionStruct, 
            filterGroup_gameMode.CurrentFilter.GameModeID, 
            filterGroup_players.CurrentFilter.GameSetupMode, 
            filterGroup_players.CurrentFilter.PlayerCount, 
            filterGroup_attackMode.CurrentFilter.AttackMode,
            filterGroup_attackMode.CurrentFilter.RoomTarget, LeaderboardDateType.NoDate, null
        );
    }
}
