/*
 * Byte intermission panel phases from InitialDelay through Done.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum IntermissionPanelState : byte
	{
		Null,

		InitialDelay,
		FadingIn,
		Showing,
		FadingOut,
		Done,
	}
}
