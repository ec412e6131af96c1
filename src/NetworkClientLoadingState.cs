/*
 * Byte client loading states; only one beyond Null.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum NetworkClientLoadingState : byte
	{
		Null,
		WaitingToReceiveDungeonRoomStruct,
	}
}
