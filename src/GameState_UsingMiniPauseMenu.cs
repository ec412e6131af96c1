/*
 * Shows the mini pause menu within the screen bounds when added, and reactivates it whenever this
 * state becomes current again.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class GameState_UsingMiniPauseMenu:GameState {
		public override void OnAddedToStack()
		{
			game.miniPauseMenu.ShowMiniPauseMenu();
			game.miniPauseMenu.EnsureMiniPauseMenuIsVisibleWithinBounds();
		}
		public override void _OnBecameCurrentState()
		{
			game.miniPauseMenu.SetActiveIfNeeded();
		}
	}
}
