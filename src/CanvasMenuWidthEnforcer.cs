/*
 * Shrinks a container from 900 units wide in 20-unit steps until its left marker sits inside the
 * horizontal screen-bounds option. It then tells the game that the screen layout changed.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CanvasMenuWidthEnforcer : TallowBehaviour
	{
		// Properties
		[Header("Width Enforcer")]
		public RectTransform containerToResize;
		public Transform outerPointLeft;
		public bool callOnScreenResolutionChanged = true;

		private const float DefaultWidth = 900f;

		// Methods
		public void StartEnforcing()
		{
			// Resets the width only when not already enforcing; Update then does the work and
			// disables itself.
			if(!enabled)
			{
				containerToResize.sizeDelta = new Vector2(DefaultWidth, 0f);
				enabled = true;
			}
		}

		private void Update()
		{
			var cam = game.hudCamera;
			while( true )
			{
				// Layout is rebuilt on each pass so the marker's position reflects the last
				// shrink.
				Canvas.ForceUpdateCanvases();
				Vector3 vector = cam.WorldToScreenPoint( outerPointLeft.position );
				byte amount = game.option_screenBounds_horizontal.ByteAmount;
				// Bounds below 100 percent move the allowed edge inward. For example, 90 on a
				// 1920-pixel-wide screen means the marker must sit at x 192 or more.
				if( amount != 100 ) {
					float percentage = (float)amount / 100f;
					vector.x -= (float)Screen.width * (1f-percentage);
				}
				if( !(vector.x < 0f) ) {
					break;
				}
				Vector2 sizeDelta = containerToResize.sizeDelta;
				sizeDelta.x -= 20f;
				containerToResize.sizeDelta = sizeDelta;
			}
			if (callOnScreenResolutionChanged)
				game.OnScreenResolutionChanged();
			enabled = false;
		}
	}
}
