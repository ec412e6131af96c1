/*
 * Switches the window resolution from the keyboard. P selects 1280 by 720 windowed and O selects
 * 1920 by 1080 fullscreen.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevTrailerSceneManager : TallowBehaviour
	{
		private void Update()
		{
			// P is checked first, so when both keys go down in the same frame the windowed setting
			// wins.
			if ( KeyCode.P.IsDown() )
			{
				var fullscreen = false;
				var targetWidth = 1280;
				var targetHeight = 720;

				Screen.SetResolution( targetWidth, targetHeight, fullscreen );
			}
			else if ( KeyCode.O.IsDown() )
			{
				var fullscreen = true;
				var targetWidth = 1920;
				var targetHeight = 1080;

				Screen.SetResolution( targetWidth, targetHeight, fullscreen );
			}
		}
	}
}
