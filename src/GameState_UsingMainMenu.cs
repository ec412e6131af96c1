/*
 * On removal, fades out the screen bounds, blocks input and records the frame in frameLastRemoved.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class GameState_UsingMainMenu:GameState {
		public int frameLastRemoved;
		public override void OnRemovedFromStack()
		{
			game.canvas_screenBounds.FadeOutIfNeeded();
			game.inputPreventer.PreventInput();
			frameLastRemoved=Time.frameCount;
		}
	}
}
