/*
 * Clears the back button's hover state when this state stops being current.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class GameState_UsingInputPrompt:GameState {
		public override void OnStoppedBeingCurrentState()
		{
			canvasMenu.backButton.SetCursorIsOverButton(false);
		}
	}
}
