/*
 * Steam implementation of the submitter. _SubmitEntry finds or creates the board named by the
 * entry. OnLeaderboardFound uploads the score with the entry's details. OnScoreUploaded marks the
 * leaderboard category dirty and returns to Idle, which lets Update send the next queued entry.
 * Each failure path also sets Idle, so a failed entry is dropped and the queue moves on.
 */
using Steamworks;
using UnityEngine;

namespace Tallowmere2 {
public class LeaderboardEntrySubmitter_Steam : LeaderboardEntrySubmitter {
CallResult<LeaderboardFindResult_t> callResult_leaderboardFound;
SteamLeaderboard_t steamLeaderboard;
CallResult<LeaderboardScoreUploaded_t> callResult_scoreUploaded;

void Awake () {
	callResult_leaderboardFound = CallResult<LeaderboardFindResult_t> .Create(OnLeaderboardFound);
	callResult_scoreUploaded    = CallResult<LeaderboardScoreUploaded_t>.Create(OnScoreUploaded);
}

protected override void _SubmitEntry () {
	if (!platform.IsHookedAndReady) {
		return;
	}
	Leaderboard entryBeingSubmitted_leaderboard = entryBeingSubmitted.leaderboard;
	// The sort method and display type are applied only when Steam creates a new board; both come
	// from the entry's attack mode.
	SteamAPICall_t apiCall = SteamUserStats.FindOrCreateLeaderboard(
		entryBeingSubmitted_leaderboard.steamLeaderboardID,
		entryBeingSubmitted_leaderboard.SteamSortMethod,
		entryBeingSubmitted_leaderboard.SteamDisplayType
	);
	callResult_leaderboardFound.Set(apiCall, null);
}

void OnLeaderboardFound (LeaderboardFindResult_t callback, bool ioFailure) {
	if (ioFailure) {
		state = State.Idle;
		Debug.LogError("STEAM ERROR: ioFailure for LeaderboardEntrySubmitter_Steam.OnLeaderboardFound");
		return;
	}
	if (callback.m_bLeaderboardFound == 0) {
		state = State.Idle;
		Debug.LogError("STEAM ERROR: LeaderboardEntrySubmitter_Steam failed to find or create leaderboard for leaderboard ID: " + entryBeingSubmitted.leaderboard.steamLeaderboardID);
		return;
	}
	
	steamLeaderboard = callback.m_hSteamLeaderboard;
	
	// KeepBest means Steam stores this score only if it beats the user's existing score under the
	// board's sort order.
	ELeaderboardUploadScoreMethod uploadScore = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;
	int score = entryBeingSubmitted.score;
	int[] details;
	int detailsCount;
	LeaderboardAttackMode attackMode = entryBeingSubmitted.leaderboard.attackMode;
	// RoomAttack sends the pair {1, seconds}, which LeaderboardEntry reads back as secondsElapsed.
	// Other modes send no details.
	if (attackMode == LeaderboardAttackMode.RoomAttack) {
		int detailKey = 1; // Means that the #2 value is the TIME ELAPSED value.
		int timeElapsed = entryBeingSubmitted.secondsElapsed;
		details = new int[] { detailKey, timeElapsed };
		detailsCount = details.Length;
	}
	else if (attackMode == LeaderboardAttackMode.TimeAttack) {
		details = null;
		detailsCount = 0;
	}
	else {
		details = null;
		detailsCount = 0;
	}
	
	SteamAPICall_t apiCall = SteamUserStats.UploadLeaderboardScore(
		steamLeaderboard,
		uploadScore,
		score,
		details,
		detailsCount
	);
	
	callResult_scoreUploaded.Set(apiCall, null);
}

void OnScoreUploaded (LeaderboardScoreUploaded_t result, bool ioFailure) {
	// The category is marked dirty whether or not the upload succeeded.
	game.category_leaderboards.isDirty = true;
	state = State.Idle;
	if (ioFailure) {
		Debug.LogError("STEAM ERROR: ioFailure for LeaderboardEntrySubmitter_Steam.OnScoreUploaded");
		return;
	}
	
	if (result.m_bSuccess != 1) {
		Debug.LogWarning("STEAM WARNING: Failed to submit leaderboard entry.");
	}
}
}
}
