/*
 * Maps a LeaderboardScope to the Steam data request: GlobalAroundUser and Friends map directly,
 * and every other scope falls back to the global request.
 */
using Steamworks;

namespace Tallowmere2 {
public static class ExtensionMethods_LeaderboardScope {
public static ELeaderboardDataRequest ToSteamLeaderboardDataRequest (this LeaderboardScope scope) {
	if (scope == LeaderboardScope.GlobalAroundUser) {
		return ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;
	}
	else if (scope == LeaderboardScope.Friends) {
		return ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends;
	}
	else {
		return ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
	}
}
}
}
