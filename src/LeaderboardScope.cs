/*
 * Byte leaderboard scopes: Null, Global, around user, or Friends.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LeaderboardScope : byte
	{
		Null,
		Global,
		GlobalAroundUser,
		Friends,
	}
}
