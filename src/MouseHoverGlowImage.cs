/*
 * Reports whether a given screen position lies within the glow by projecting the two corner
 * transforms through the HUD camera and testing the position against those screen points.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class MouseHoverGlowImage : TallowBehaviour
	{
		[Header("MouseHoverGlowImage")]
		public RectTransform bottomLeftPoint;
		public RectTransform topRightPoint;


		public bool PositionIsInsideGlow(Vector2 position)
		{
			Camera c = game.hudCamera;

			Vector2 p1 = c.WorldToScreenPoint(bottomLeftPoint.position);
			Vector2 p2 = c.WorldToScreenPoint(topRightPoint.position);

			return position.IsInsideVectors(p1, p2);
		}
	}
}
