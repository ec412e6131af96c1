/*
 * Holds the solid, glow and shadow images of a touchscreen movement arrow.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class TouchscreenMovementArrow : TallowBehaviour
	{
		[Header( "TouchscreenMovementArrow" )]

		public Image image_solid;
		public Image image_glow;
		public Image image_shadow;
	}
}
