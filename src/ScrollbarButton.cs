/*
 * Marks a scrollbar button's screen box and records where a mouse drag on it began.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class ScrollbarButton : TallowBehaviour
	{
		[Header("Scrollbar Button")]
		public RectTransform			rectTransform				= null;
		public RectTransform			bottomLeftPoint				= null;
		public RectTransform			topRightPoint				= null;
		[Header("Assigned @ Runtime")]
		public bool						beingDragged;
		public float					pixelDragStartPosition;
		public float					anchoredPositionStart;

		public bool MouseIsOverButton
		{
			get
			{
                // False when the mouse is hidden; otherwise tests the cursor against the box
                // between the two corner points, projected by the HUD camera.
                if (device.mouse.IsVisible)
                {
                    Camera camera = game.hudCamera;
                    Vector3 bottomLeft = camera.WorldToScreenPoint(bottomLeftPoint.position);
                    Vector3 topRight = camera.WorldToScreenPoint(topRightPoint.position);
                    return (device.mouse.position.IsInsideVectors(bottomLeft, topRight));
                }
                return false;
            }
		}

		public void OnDragStart()
        {
			// The scrollbar's drag code subtracts the later mouse y from pixelDragStartPosition
			// and applies the difference to anchoredPositionStart.
			beingDragged = true;
			pixelDragStartPosition = device.mouse.position.y;
			anchoredPositionStart = rectTransform.anchoredPosition.y;
        }
	}
}
