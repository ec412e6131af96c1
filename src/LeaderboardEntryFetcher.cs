/*
 * Base class for paging through leaderboard entries. Starting a new leaderboard measures how many
 * rows fit in the menu column and resets to page 0. Each fetch dims the menu, shows the loading
 * filter, and calls the _FetchEntries hook, which subclasses override with an asynchronous fetch.
 * A subclass must call OnFinishedFetchingEntries to return to Idle, because every fetch entry
 * point is ignored while the state is Fetching.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
public class LeaderboardEntryFetcher : TallowBehaviour {
protected enum State : byte {
	Idle = 0,
	Fetching = 1,
}

protected State state;
protected Leaderboard leaderboard;
protected int entriesPerPage;
public int pageToFetch;
public bool reachedLastPage;
public bool justFetched_noEntriesFound;

public bool IsFetching {
	get {
		return state == State.Fetching;
	}
}

public void FetchEntriesForNewLeaderboard (Leaderboard newLeaderboard) {
	if (app.isDemo) {
		return;
	}
	
	// A request arriving mid-fetch is dropped, not queued.
	if (state == State.Idle) {
		leaderboard = newLeaderboard;
		pageToFetch = 0;
		
		Camera hudCamera = game.hudCamera;
		CanvasMenuItem exampleMenuItem = canvasMenu.leftPanel.menuItemPrefab;
		// The prefab is set to the leaderboard row height before it is measured, so the page size
		// matches the rows that will be created.
		exampleMenuItem.SetHeight(37f);
		
		Vector3 rawColPos_TL    = hudCamera.WorldToScreenPoint(canvasMenu.leftColumn_topLeftPoint.position);
		Vector3 rawColPos_BL    = hudCamera.WorldToScreenPoint(canvasMenu.leftColumn_bottomLeftPoint.position);
		float rawLeftColumnHeight = rawColPos_TL.y - rawColPos_BL.y;

		Vector3 rawItemPos_TL   = hudCamera.WorldToScreenPoint(exampleMenuItem.topLeftPoint.position);
		Vector3 rawItemPos_BL   = hudCamera.WorldToScreenPoint(exampleMenuItem.bottomLeftPoint.position);
		float rawMenuItemHeight = rawItemPos_TL.y - rawItemPos_BL.y + canvasMenu.itemLayoutGroup.spacing;
		
		Vector3 rawGroupDivPos_TL = hudCamera.WorldToScreenPoint(canvasMenu.groupDiv_topLeftPoint.position);
		Vector3 rawGroupDivPos_BL = hudCamera.WorldToScreenPoint(canvasMenu.groupDiv_bottomLeftPoint.position);
		float rawMenuItemGroupDivHeight = rawGroupDivPos_TL.y - rawGroupDivPos_BL.y + canvasMenu.itemLayoutGroup.spacing;
		
		// For example, a 500 px column minus a 50 px group divider leaves 450 px; with 47 px per
		// row including spacing, FloorToInt(450 / 47) gives 9 entries per page.
		float availableSpace = rawLeftColumnHeight - rawMenuItemGroupDivHeight;
		entriesPerPage = Mathf.FloorToInt(availableSpace / rawMenuItemHeight);

		// Just to be safe.
		if (entriesPerPage > 10) {
			entriesPerPage = 10;
		}
		else if (entriesPerPage < 1) {
			entriesPerPage = 1;
		}
		
		FetchEntries();
	}
}

public void FetchPreviousPage () {
	if (state == State.Idle) {
		pageToFetch--;
		// Paging backwards stops at page 0. Paging forwards has no limit here, and reachedLastPage
		// is set by the subclass.
		if (pageToFetch < 0) {
			pageToFetch = 0;
		}
		FetchEntries();
	}
}

public void FetchNextPage () {
	if (state == State.Idle) {
		pageToFetch++;
		FetchEntries();
	}
}

void FetchEntries () {
	// The flags are cleared before every fetch, so they only ever describe the most recent result.
	justFetched_noEntriesFound = false;
	reachedLastPage = false;
	canvasMenu.FilterLoadingSoul.SetActiveIfNeeded();
	CanvasGroup group = canvasMenu.menuItemsCanvasGroup;
	group.alpha = 0.5f;
	group.EnableBehaviourIfNeeded();
	_FetchEntries();
	UpdateButtons();
}

void UpdateButtons () {
	bool hasBeenUpdated = false;
	canvasMenu.__UpdateButtons(hasBeenUpdated);
}

/// <summary>
/// The base hook leaves the state at Idle, so without an override no fetch is ever in progress.
/// </summary>
protected virtual void _FetchEntries () {
	// Do nothing.
}

/// <summary>
/// This undoes the dimming and the loading filter set by FetchEntries.
/// </summary>
protected void OnFinishedFetchingEntries () {
	state = State.Idle;
	canvasMenu.menuItemsCanvasGroup.DisableBehaviourIfNeeded();
	canvasMenu.FilterLoadingSoul.SetInactiveIfNeeded();
}
}
}
