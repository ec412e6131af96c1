/*
 * Byte notification div phases, from Null to ShrinkingWhileHidden.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum NotificationDivState : byte
	{
		Null,

		Appearing,
		Visible,
		Disappearing,
		ShrinkingWhileHidden,
	}
}
