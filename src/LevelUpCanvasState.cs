/*
 * Byte level-up canvas phases, from Null to FadingOut.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LevelUpCanvasState : byte
	{
		Null,

		Appearing,
		Visible,
		FadingOut,
	}
}
