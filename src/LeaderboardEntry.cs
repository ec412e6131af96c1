/*
 * Holds one leaderboard score together with its board, the seconds elapsed, the global rank and
 * the Steam user. Entries are built either locally for upload or from a downloaded Steam entry and
 * its details array.
 */
using UnityEngine;
using Steamworks;

namespace Tallowmere2 {
public struct LeaderboardEntry {
public Leaderboard leaderboard;
public int score;
public int secondsElapsed;
public int globalRank;
public CSteamID steamUser;

public LeaderboardEntry (Leaderboard newLeaderboard, int newScore, int newSecondsElapsed) {
	leaderboard = newLeaderboard;
	score = newScore;
	secondsElapsed = newSecondsElapsed;
	globalRank = 0;
	steamUser = new CSteamID(0);
}

public static LeaderboardEntry Null {
	get {
		return new LeaderboardEntry(0);
	}
}

/// <summary>
/// The int argument is ignored. It only gives the struct a constructor that yields the all-empty
/// Null entry.
/// </summary>
public LeaderboardEntry (int dummyNullScore) {
	leaderboard = Leaderboard.Null;
	score = 0;
	secondsElapsed = 0;
	globalRank = 0;
	steamUser = new CSteamID(0);
}

public LeaderboardEntry (Leaderboard newLeaderboard, LeaderboardEntry_t steamLeaderboardEntry, int[] details) {
	leaderboard = newLeaderboard;
	score = steamLeaderboardEntry.m_nScore;
	secondsElapsed = 0;
	globalRank = steamLeaderboardEntry.m_nGlobalRank;
	steamUser = steamLeaderboardEntry.m_steamIDUser;

	// secondsElapsed is read only when Steam reports details, the array holds at least two items
	// and the first one is key 1. That matches the {1, seconds} pair the Steam submitter uploads
	// for RoomAttack.
	if (steamLeaderboardEntry.m_cDetails > 0 && details != null && details.Length >= 2) {
		int detailsKey = details[0];
		if (detailsKey == 1) {
			secondsElapsed = details[1];
		}
	}
}

/// <summary>
/// The name and avatar are looked up from steamUser on every access and are not stored.
/// </summary>
public string Username {
	get {
		return ExtensionMethods_Steam.PersonaName(steamUser);
	}
}

public Sprite UserAvatar {
	get {
		return ExtensionMethods_Steam.AvatarSprite(steamUser, SteamAvatarSize.Small);
	}
}
}
}
