/*
 * Shows the feedback window while on the stack and closes it when removed.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class GameState_UsingFeedbackWindow:GameState {
		public override void OnAddedToStack()
		{
			game.feedbackWindow.ShowFeedbackWindow();
		}
		public override void OnRemovedFromStack()
		{
			game.feedbackWindow.CloseFeedbackWindow();
		}
	}
}
