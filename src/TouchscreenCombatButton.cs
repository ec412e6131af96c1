/*
 * Holds a touchscreen combat button's background button, touch area, and its background, glow,
 * shadow and icon images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class TouchscreenCombatButton : TallowBehaviour
	{
		[Header( "Touchscreen Combat Button" )]

		public Button backgroundButton;
		public TouchArea touchArea;

		public Image image_background;
		public Image image_icon_glow;
		public Image image_icon_shadow;
		public Image image_icon;
	}
}
