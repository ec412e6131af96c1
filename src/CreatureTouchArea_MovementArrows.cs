/*
 * Adds prefab references on top of CreatureTouchArea's fading: a canvas, a pivot, left and right
 * arrows, a horizontal dragger, and a lerper for fading out the slider.
 */
using UnityEngine;

namespace Tallowmere2 {

	public class CreatureTouchArea_MovementArrows : CreatureTouchArea {

		//= assigned in prefabs ========================================================================

		[Header ("CreatureTouchArea: MovementArrows")]

		public Canvas canvas;
		public RectTransform pivotPoint;
		public TouchscreenMovementArrow leftArrow;
		public TouchscreenMovementArrow rightArrow;

		public TouchArea_HorizontalDragger dragger;
		public CanvasGroupLerper canvasGroupLerperForFadingOutDyanmicSlider;
	}
}
