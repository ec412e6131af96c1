/*
 * Ushort filler room kinds; Null is 0, EnemyRoom 1, SafeRoom 2.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum FillerRoomID : ushort
	{
		Null,

		EnemyRoom,
		SafeRoom,
	}
}
