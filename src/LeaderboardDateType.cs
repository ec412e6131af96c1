/*
 * Byte leaderboard periods; the default 0 is NoDate.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LeaderboardDateType : byte
	{
		NoDate,
		Daily,
		Weekly,
		Monthly,
	}
}
