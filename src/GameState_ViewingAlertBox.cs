/*
 * Clears hover on the back and confirm buttons when this state stops being current.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class GameState_ViewingAlertBox:GameState {
		public override void OnStoppedBeingCurrentState()
		{
			canvasMenu.backButton.SetCursorIsOverButton(false);
			canvasMenu.confirmButton.SetCursorIsOverButton(false);
		}
	}
}
