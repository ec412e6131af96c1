/*
 * Byte input prompt fade phases, with Null at 0.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum InputPromptState : byte
	{
		Null,

		FadingIn,
		Showing,
		FadingOut,
	}
}
