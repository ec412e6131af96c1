/*
 * Byte caret phases; an unset field reads as Pause0.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum InputPromptCaretState : byte
	{
		Pause0,
		FadingIn,
		Pause1,
		FadingOut,
		Pause2,
	}
}
