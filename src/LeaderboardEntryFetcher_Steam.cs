/*
 * Steam implementation of the entry fetcher. _FetchEntries looks up the board by its ID.
 * OnLeaderboardFound then asks Steam for a range of rows chosen by the current scope filter and
 * page. OnScoresDownloaded rebuilds the leaderboard category items, updates the page and
 * entry-count text, and ends the fetch. Each step runs inside a Steam call-result callback. Every
 * path that ends in OnFinishedFetchingEntries returns the fetcher to Idle.
 */
using System;
using System.Text;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
public class LeaderboardEntryFetcher_Steam : LeaderboardEntryFetcher {
CallResult<LeaderboardFindResult_t> callResult_leaderboardFound;
SteamLeaderboard_t steamLeaderboard;
CallResult<LeaderboardScoresDownloaded_t> callResult_scoresDownloaded;
SteamLeaderboardEntries_t steamLeaderboardEntries;
/// <summary>
/// This two-item buffer is reused for every downloaded entry. LeaderboardEntry copies what it needs
/// straight away.
/// </summary>
int[] nonAllocDetailsArray;

void Awake () {
	callResult_leaderboardFound  = CallResult<LeaderboardFindResult_t>   .Create(OnLeaderboardFound);
	callResult_scoresDownloaded  = CallResult<LeaderboardScoresDownloaded_t>.Create(OnScoresDownloaded);
	nonAllocDetailsArray = new int[2];
}

protected override void _FetchEntries () {
	// This returns before the state changes, so when the platform is not ready the fetcher stays
	// Idle and no request is made.
	if (!platform.IsHookedAndReady) {
		return;
	}
	
	state = State.Fetching;
	SteamAPICall_t apiCall = SteamUserStats.FindLeaderboard(leaderboard.steamLeaderboardID);
	callResult_leaderboardFound.Set(apiCall, null);
}

void OnLeaderboardFound (LeaderboardFindResult_t callback, bool ioFailure) {
	if (ioFailure) {
		Debug.LogError("STEAM ERROR: ioFailure for LeaderboardEntryFetcher_Steam.OnLeaderboardFound");
		OnFinishedFetchingEntries();
		return;
	}
	// A missing board means an empty list: items are cleared and the flag stops scrolling down.
	if (callback.m_bLeaderboardFound == 0) {
		// Don't display the "Entries (Page # / #)" message.
		canvasMenu.leftPanel.text_leaderboard_entriesInfo.SetInactiveIfNeeded();

		// Clear all of the entries.
		Category_Leaderboards category = game.category_leaderboards;
		category.ClearItems();

		// Indicate that there were no entries found so we don't try to scroll downwards.
		justFetched_noEntriesFound = true;
		
		if (canvasMenu.CurrentCategory == category) {
			bool previewItem = true;
			canvasMenu.SetCategoryAndUpdateAppearance(category, previewItem);
		}
		
		OnFinishedFetchingEntries();
		return;
	}
	steamLeaderboard = callback.m_hSteamLeaderboard;
	
	// Get the entries.
	LeaderboardScope scope = game.category_leaderboards.filterGroup_scope.CurrentFilter.LeaderboardScope;
	ELeaderboardDataRequest steamRequestID = scope.ToSteamLeaderboardDataRequest();
	int start;
	int end;
	// GlobalAroundUser asks for the rows from 4 ranks above the user to 5 ranks below. On Global,
	// ranks are 1-based, so page 2 with 8 per page gives start 17 and end 24. Friends and any
	// other scope pass 0 to 0.
	if (scope == LeaderboardScope.GlobalAroundUser) {
		start = -4;
		end   = 5;
	}
	else if (scope == LeaderboardScope.Global) {
		start = pageToFetch * entriesPerPage + 1;
		end   = start + entriesPerPage - 1;
	}
	else {
		start = 0;
		end   = 0;
	}
	
	SteamAPICall_t apiCall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, steamRequestID, start, end);
	callResult_scoresDownloaded.Set(apiCall, null);
}

void OnScoresDownloaded (LeaderboardScoresDownloaded_t callback, bool ioFailure) {
	// Finishes the fetch on an io failure, so the state and the menu do not stay in the fetching
	// appearance.
	if (ioFailure) {
		Debug.LogError("STEAM ERROR: ioFailure for LeaderboardEntryFetcher_Steam.OnScoresDownloaded");
		OnFinishedFetchingEntries();
		return;
	}
	
	steamLeaderboardEntries = callback.m_hSteamLeaderboardEntries;
	int returnedEntryCount = callback.m_cEntryCount; // Should be equal to the total amount of requested entries.
	Category_Leaderboards category = game.category_leaderboards;
	// Items from the previous page are removed before the new rows are added.
	category.ClearItems();
	
	int totalLeaderboardEntries = ExtensionMethods_Steam.TotalEntries(steamLeaderboard);
	
	LeaderboardEntry_t steamLeaderboardEntry = default(LeaderboardEntry_t);
	for (int a = 0;  a < returnedEntryCount;  a++) {
		// The final 2 is the capacity of nonAllocDetailsArray.
		if (SteamUserStats.GetDownloadedLeaderboardEntry(steamLeaderboardEntries, a, out steamLeaderboardEntry, nonAllocDetailsArray, 2)) {
			LeaderboardEntry leaderboardEntry = new LeaderboardEntry(leaderboard, steamLeaderboardEntry, nonAllocDetailsArray);

			var item = category.CreateCategoryItem("leaderboard entry", new Action_ViewLeaderboardEntry(leaderboardEntry));
			item.itemGroup = db.categoryItemGroup_tallowmere2;
			
			// A row whose rank reaches the board's total marks the last page. For example, with 23
			// entries, the row ranked 23 sets the flag.
			if (steamLeaderboardEntry.m_nGlobalRank >= totalLeaderboardEntries) {
				reachedLastPage = true;
			}
		}
		else {
			Debug.LogError("STEAM ERROR: SteamUserStats.GetDownloadedLeaderboardEntry failed to download.");
			// Leaves the fetch unfinished.
			return;
		}
	}
	
	// Display the "Entries (Page # / #)" message.
	StringBuilder sb = new StringBuilder();
	bool friends = category.filterGroup_scope.CurrentFilter.LeaderboardScope == LeaderboardScope.Friends;

	if (!friends) {
		// Pages are shown 1-based, and the count is rounded up. For example, 23 entries at 8 per
		// page show as "[x]" of 3.
		int page = pageToFetch + 1;
		int pages = GetTotalPages(totalLeaderboardEntries);
		sb.Add(GetString("Leaderboards_PageXOfY")).Replace("[x]", page).Replace("[y]", pages).Add("      ");
	}
	
	// The friends view shows the number of friend rows loaded in place of page numbers.
	if (friends) {
		sb.Add(GetString("Leaderboards_FriendEntries")).AddColonAndSpace().Add(category.Items.Count).Add("      ");
	}

	sb.Add(GetString("Leaderboards_GlobalEntries")).AddColonAndSpace().Add(totalLeaderboardEntries);
	CanvasMenuItemPanel leftPanel = canvasMenu.leftPanel;
	Text text = leftPanel.text_leaderboard_entriesInfo;
	text.text = sb.ToString();
	
	// Refresh the category if we're visiting the leaderboards.
	if (canvasMenu.CurrentCategory == category) {
		bool previewItem = true;
		canvasMenu.SetCategoryAndUpdateAppearance(category, previewItem);
		leftPanel.UpdateMenuItemAppearances();
		text.SetActiveIfNeeded();
	}
	
	OnFinishedFetchingEntries();
}

/// <summary>
/// This uses float division with a ceiling, so a partial page counts as a full page.
/// </summary>
int GetTotalPages (int totalEntries) {
	return Mathf.CeilToInt((float)totalEntries / (float)entriesPerPage);
}
}
}
