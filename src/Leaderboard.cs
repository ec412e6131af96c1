/*
 * Describes one Steam leaderboard by building its name string from the version, game mode, setup
 * mode, player count, attack mode, room target and date. The attack mode also decides how Steam
 * sorts and displays scores. Submitters and fetchers pass steamLeaderboardID to Steam to find the
 * board or create it.
 */
using System.Text;
using Steamworks;

namespace Tallowmere2 {
public struct Leaderboard {

public string steamLeaderboardID;
public LeaderboardAttackMode attackMode;
public ushort roomTarget;
/// <summary>
/// Null is built with the dummy-argument constructor, which leaves the ID null, the attack mode
/// None and the room target 0.
/// </summary>
public static Leaderboard Null {
	get {
		return new Leaderboard(0);
	}
}

public Leaderboard (int dummyNullScore) {
	steamLeaderboardID = null;
	attackMode = LeaderboardAttackMode.None;
	roomTarget = 0;
}

public Leaderboard (
	VersionStruct versionStruct,
	GameModeID gameModeID,
	GameSetupMode gameSetupMode,
	byte playerCount,
	LeaderboardAttackMode newAttackMode,
	ushort newRoomTarget,
	LeaderboardDateType dateType,
	string dateForDateType
) {
	attackMode = newAttackMode;
	roomTarget = newRoomTarget;

	// Enum values are written as their numbers. For example, ver4 "V", game mode 5, setup mode 1,
	// 2 players and a non-TimeAttack attack value of 1 give "v:V gm:5 gsm:1 p:2 am:1".
	string ver4 = versionStruct.GetString_BigDotMedium();
	string gameModeIDstr = ((ushort)gameModeID).ToString();
	string gameSetupModeStr = ((byte)gameSetupMode).ToString();
	string playerCountStr = playerCount.ToString();
	string attackModeStr = ((byte)attackMode).ToString();
	
	StringBuilder sb = new StringBuilder();
	sb.Add("v:").Add(ver4).
	Add(" ").Add("gm:").Add(gameModeIDstr).
	Add(" ").Add("gsm:").Add(gameSetupModeStr).
	Add(" ").Add("p:").Add(playerCountStr).
	Add(" ").Add("am:").Add(attackModeStr);
	
	// Only TimeAttack boards append the room target, so each speedrun room number gets its own
	// board.
	if (attackMode == LeaderboardAttackMode.TimeAttack) {
		sb.Add(" rt:").Add(roomTarget);
	}
	
	// NoDate and any other unlisted date type append nothing. Daily, weekly and monthly boards
	// append dd:, wd: or md: followed by the date string as given.
	switch (dateType) {
		case LeaderboardDateType.Daily:
			sb.Add(" dd:").Add(dateForDateType);
		break;

		case LeaderboardDateType.Weekly:
			sb.Add(" wd:").Add(dateForDateType);
		break;

		case LeaderboardDateType.Monthly:
			sb.Add(" md:").Add(dateForDateType);
		break;
	}
	
	steamLeaderboardID = sb.ToString();
}

public bool IsValid {
	get {
		return true;
	}
}

/// <summary>
/// RoomAttack ranks higher scores first. Every other mode ranks lower scores first, which suits
/// times in seconds.
/// </summary>
public ELeaderboardSortMethod SteamSortMethod {
	get {
		if (attackMode == LeaderboardAttackMode.RoomAttack) {
			return ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending;
		}
		else {
			return ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending;
		}
	}
}

public ELeaderboardDisplayType SteamDisplayType {
	// Defaults to ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric,
	// which is must better than a time in seconds, unless it's Time Attack mode.
	get {
		if (attackMode == LeaderboardAttackMode.TimeAttack) {
			return ELeaderboardDisplayType.k_ELeaderboardDisplayTypeTimeSeconds;
		}
		else {
			return ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric;
		}
	}
}
}
}
