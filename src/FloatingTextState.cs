/*
 * Byte floating-text animation phases, with Null at 0 as default.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum FloatingTextState : byte
	{
		Null,

		Enlarging,
		Shrinking,
		Showing,
		FadingOut,
	}
}
