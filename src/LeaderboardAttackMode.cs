/*
 * Byte leaderboard attack modes: None, RoomAttack or TimeAttack.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LeaderboardAttackMode : byte
	{
		None,
		RoomAttack,
		TimeAttack,
	}
}
