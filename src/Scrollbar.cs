/*
 * Drives a vertical scrollbar whose grip position decides how far a content rect is shifted inside
 * a viewport. Each height is measured on screen through the HUD camera from a pair of marker
 * points, times the UI scale's downscale percentage. The grip's anchored y runs from 0 at the top
 * down to minus its free travel. _ApplyGripPosition clamps every move, then UpdateContentOffset
 * places the content and the current menu category remembers the y. Update turns keys, the right
 * stick, arrow buttons, grip drags and the mouse wheel into grip moves, applying at most one per
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class Scrollbar : TallowBehaviour
	{
		[Header("Scrollbar")]
		public ScrollbarButton			scrollbarButton_top						= null;
		public ScrollbarButton			scrollbarButton_bottom					= null;
		public ScrollbarButton			scrollbarButton_main					= null;
		[SerializeField]
		private ScrollbarButton[] scrollbarButtons						= null;
		public RectTransform			scrollableArea_topPoint					= null;
		public RectTransform			scrollableArea_bottomPoint				= null;
		public TouchArea_VerticalScroller viewportTouchArea				= null;
		[Header("Assigned @ Runtime")]
		[SerializeField] private RectTransform rt_viewportTopPoint						= null;          
		[SerializeField] private RectTransform rt_viewportBottomPoint					= null;          
		private RectTransform rt_content										= null;
		private RectTransform rt_contentTopPoint								= null;
		private RectTransform rt_contentBottomPoint								= null;
		private float viewportTouchArea_initialGripPixelOffset					= 0.0f;
		private const float BottomPadding										= 40.0f;
		private const float tinyOffset											= 2.5f;
		private const float smallOffset											= 10.0f;
		private const float largeOffset											= 25.0f;

		public void OnViewportTouchAreaTouchBegan()
        {
			// Saves the grip's anchored y at the moment a touch starts in the viewport.
			viewportTouchArea_initialGripPixelOffset = CurrentGripPixelOffset;
        }

		/// <summary>
		/// Must run before the grip or content moves, since every height reads these points. The
		/// grip starts at the current category's remembered y, or 0 at the top, clamped by
		/// SetGripOffset.
		/// </summary>
		public void SetViewportAndContentRectTransforms(RectTransform rt_viewportTopPoint_new, RectTransform rt_viewportBottomPoint_new, RectTransform rt_content_new, RectTransform rt_contentTopPoint_new, RectTransform rt_contentBottomPoint_new)
		{
			rt_viewportTopPoint = rt_viewportTopPoint_new;
			rt_viewportBottomPoint = rt_viewportBottomPoint_new;
			rt_content = rt_content_new;
			rt_contentTopPoint = rt_contentTopPoint_new;
			rt_contentBottomPoint = rt_contentBottomPoint_new;
            float startingGripOffset = 0.0f;
            if (canvasMenu.IsActive)
            {
                Category category = canvasMenu.CurrentCategory;
                if (category)
                {
                    startingGripOffset = category.ScrollbarLastYPosition;
                }
            }
            SetGripOffset(startingGripOffset);
			// The grip height is set only after the points are known; e.g. a 500-pixel track with
			// 0.4 of the content visible gives 200.
			scrollbarButton_main.rectTransform.sizeDelta = new Vector2(0.0f, GripPixelHeight);
            // _ApplyGripPosition updates the content only when the grip really moves, so a
            // restored y equal to the grip's current y would otherwise leave the content unplaced.
            if (startingGripOffset != 0.0f)
            {
                UpdateContentOffset();
            }
        }

		/// <summary>
		/// Because this goes through _ApplyGripPosition, the content and the remembered y change
		/// only if the grip was not already at the top.
		/// </summary>
		public void ResetToTop()
        {
			float startingGripOffset = 0.0f;
			SetGripOffset(startingGripOffset);
        }

		/// <summary>
		/// Vertical screen distance between the viewport's two points, scaled into the same units
		/// as the other heights here.
		/// </summary>
		private float ViewportPixelHeight
        {
            get
            {
                Camera camera = game.hudCamera;
                Vector2 viewportTopPointPosition = (Vector2)camera.WorldToScreenPoint(rt_viewportTopPoint.position);
                Vector2 viewportBottomPointPosition = (Vector2)camera.WorldToScreenPoint(rt_viewportBottomPoint.position);
                return (Mathf.Abs(viewportTopPointPosition.y - viewportBottomPointPosition.y) * game.option_uiScale.DownscalePercentage);
            }
        }

		private float ContentPixelHeight
        {
            get
            {
                Camera camera = game.hudCamera;
                Vector2 contentTopPointPosition = (Vector2)camera.WorldToScreenPoint(rt_contentTopPoint.position);
                Vector2 contentBottomPointPosition = (Vector2)camera.WorldToScreenPoint(rt_contentBottomPoint.position);
                return (Mathf.Abs(contentTopPointPosition.y - contentBottomPointPosition.y) * game.option_uiScale.DownscalePercentage);
            }
        }

		/// <summary>
		/// Share of content the viewport shows, capped at 1; e.g. 400 over 1000 gives 0.4. Division
		/// happens only when the content is strictly taller, so zero heights give 1.
		/// </summary>
		private float GripHeightPercentage
        {
            get
            {
                float contentPixelHeight    = ContentPixelHeight;
                float viewportPixelHeight   = ViewportPixelHeight;
                if (contentPixelHeight > viewportPixelHeight)
                {
                    return (viewportPixelHeight / contentPixelHeight);
                }
                return 1.0f;
            }
        }

		/// <summary>
		/// Length of track the grip can travel, from the scrollable area's top and bottom points.
		/// </summary>
		private float ScrollbarScrollablePixelHeight
        {
            get
            {
                Camera camera = game.hudCamera;
                Vector2 scrollableAreaTopPointPosition = (Vector2)camera.WorldToScreenPoint(scrollableArea_topPoint.position);
                Vector2 scrollableAreaBottomPointPosition = (Vector2)camera.WorldToScreenPoint(scrollableArea_bottomPoint.position);
                return (Mathf.Abs(scrollableAreaTopPointPosition.y - scrollableAreaBottomPointPosition.y) * game.option_uiScale.DownscalePercentage);
            }
        }

		private float GripPixelHeight
        {
            get
            {
                return (ScrollbarScrollablePixelHeight * GripHeightPercentage);
            }
        }

		/// <summary>
		/// Relative move: positive values push the grip toward the top, negative ones down, then
		/// the result is clamped.
		/// </summary>
		private void AdjustGripOffset(float pixelAdjustment)
        {
            Vector2 anchoredPosition = scrollbarButton_main.rectTransform.anchoredPosition;
            anchoredPosition.y += pixelAdjustment;
            _ApplyGripPosition(anchoredPosition);
        }

        /// <summary>
        /// Absolute move: 0 is the top, and more negative values are further down.
        /// </summary>
        private void SetGripOffset(float pixelOffset)
        {
            Vector2 anchoredPosition = scrollbarButton_main.rectTransform.anchoredPosition;
            anchoredPosition.y = pixelOffset;
            _ApplyGripPosition(anchoredPosition);
        }

        private float CurrentGripPixelOffset
        {
            get
            {
                return (scrollbarButton_main.rectTransform.anchoredPosition.y);
            }
        }

        /// <summary>
        /// Clamps y into [-(track - grip), 0]; with a 500 track and a 200 grip, -350 becomes -300
        /// and 5 becomes 0. Only a real change moves the grip, shifts the content and stores y in
        /// the current category, so holding a key at an end does nothing.
        /// </summary>
        private void _ApplyGripPosition(Vector2 newAnchoredPosition)
        {
            if (newAnchoredPosition.y > 0.0f)
            {
                newAnchoredPosition.y = 0.0f;
            }
            else
            {
                float gripPixelHeight           = GripPixelHeight;
                float scrollbarScrollableHeight = ScrollbarScrollablePixelHeight;
                if (newAnchoredPosition.y - gripPixelHeight < -scrollbarScrollableHeight)
                {
                    newAnchoredPosition.y = -(scrollbarScrollableHeight - gripPixelHeight);
                }
            }

            if (newAnchoredPosition.y != scrollbarButton_main.rectTransform.anchoredPosition.y)
            {
                scrollbarButton_main.rectTransform.anchoredPosition = newAnchoredPosition;
                UpdateContentOffset();
                if (canvasMenu.IsActive)
                {
                    Category category = canvasMenu.CurrentCategory;
                    if (category)
                    {
                        category.RememberScrollbarYPosition(newAnchoredPosition.y);
                    }
                }
            }
        }

        /// <summary>
        /// Maps grip y to its share of travel and shifts the content by that share of the overflow
        /// plus BottomPadding; e.g. track 500, grip 200, y -150 gives 0.5, and content 1000 over
        /// viewport 400 gives (600 + 40) × 0.5 = 320.
        /// </summary>
        private void UpdateContentOffset()
        {
            Vector2 anchoredPosition = rt_content.anchoredPosition;
            float globalScale = Mathf.InverseLerp(0.0f, -(ScrollbarScrollablePixelHeight - GripPixelHeight),
                scrollbarButton_main.rectTransform.anchoredPosition.y);
            anchoredPosition.y = ((ContentPixelHeight - ViewportPixelHeight) + BottomPadding) * globalScale;
            rt_content.anchoredPosition = anchoredPosition;
        }

        private bool MouseIsInsideViewport
        {
            get
            {
                Mouse mouse = device.mouse;

                // When the mouse is hidden this is false; otherwise the cursor is tested against
                // the box spanned by the viewport's two points.
                if (mouse.IsVisible)
                {
                    Camera camera = game.hudCamera;
                    Vector2 viewportBottomPointPosition = (Vector2)camera.WorldToScreenPoint(rt_viewportBottomPoint.position);
                    Vector2 viewportTopPointPosition = (Vector2)camera.WorldToScreenPoint(rt_viewportTopPoint.position);
                    return (mouse.position.IsInsideVectors(viewportBottomPointPosition, viewportTopPointPosition));
                }
                return false;
            }
        }


		/// <summary>
		/// Checks inputs in a fixed order and returns after the first match: keyboard, right stick,
		/// left mouse on the arrows or grip, then the wheel over the viewport.
		/// </summary>
		private void Update()
		{
            Player player = canvasMenu.CurrentPlayer;
            InputDevice inputDevice = player?.InputDevice;
			if (inputDevice)
			{
				if (inputDevice.usesKeyboardKeys)
				{
                    // With the left panel visible only Page Up and Page Down scroll; otherwise the
                    // menu up action also scrolls up.
                    if (canvasMenu.LeftPanelIsVisible)
                    {
                        if (KeyCode.PageUp.IsHeld())
                        {
                            AdjustGripOffset(smallOffset);
                            return;
                        }
                        else if (KeyCode.PageDown.IsHeld())
                        {
                            AdjustGripOffset(-smallOffset);
                            return;
                        }
                    }
                    else
                    {
                        if (player.menusMoveUp.isHeld || KeyCode.PageUp.IsHeld())
                        {
                            AdjustGripOffset(smallOffset);
                            return;
                        }
                    }
					// This check sits outside the panel branch, so menu down scrolls whether or
					// not the left panel is visible.
					if (player.menusMoveDown.isHeld || KeyCode.PageDown.IsHeld())
                    {
						AdjustGripOffset(-smallOffset);
						return;
					}
				}
				if (inputDevice.usesGlyphs)
				{
					{
						InputDeviceButton deviceButton = inputDevice.rightStickUp;
						// A device lacking the stick direction is skipped; both directions use the
						// small step.
						if (deviceButton && deviceButton.IsHeld)
						{
							AdjustGripOffset(smallOffset);
							return;
						}
					}
					{
						InputDeviceButton deviceButton = inputDevice.rightStickDown;
						if (deviceButton && deviceButton.IsHeld)
						{
							AdjustGripOffset(-smallOffset);
							return;
						}
					}
				}
			}

            // Set only when no button is held and the cursor is outside the viewport; it is the
            // only path that clears the drag flags.
            bool loopFinishedWithoutBeingDraggin = false;
            Mouse mouse = device.mouse;
            MouseButton mouseLeftButton = mouse.leftButton;
			if (mouseLeftButton.isHeld)
			{
                bool isDown = mouseLeftButton.isDown;
                if (scrollbarButton_top.MouseIsOverButton)
                {
                    if (isDown)
                    {
                        scrollbarButton_top.OnDragStart();
                    }
                    AdjustGripOffset(smallOffset);
                    return;
                }
                else if (scrollbarButton_bottom.MouseIsOverButton)
                {
                    if (isDown)
                    {
                        scrollbarButton_bottom.OnDragStart();
                    }
                    AdjustGripOffset(-smallOffset);
                    return;
				}
				else
                {
                    bool scrollbarButtonIsHovered = scrollbarButton_main.MouseIsOverButton;
                    // Dragging continues while the flag is set, even after the cursor leaves the
                    // grip. On the press frame the origin is recorded; later frames subtract the
                    // mouse travel, e.g. start -100, mouse 600 then 560, gives -140.
                    if (scrollbarButtonIsHovered || scrollbarButton_main.beingDragged)
                    {
                        if (isDown && scrollbarButtonIsHovered)
                        {
                            scrollbarButton_main.OnDragStart();
                            return;
                        }
                        float pixelChange   = scrollbarButton_main.pixelDragStartPosition - mouse.position.y;
                        SetGripOffset(scrollbarButton_main.anchoredPositionStart - pixelChange);
                        return;
                    }
                }
			}
			else
            {
				// The wheel scrolls only with the cursor over the viewport, using the large step;
				// wheel up moves the grip up.
				if (MouseIsInsideViewport)
                {
					if (mouse.isScrollingUp)
                    {
						AdjustGripOffset(largeOffset);
						return;
					}
					else if (mouse.isScrollingDown)
                    {
						AdjustGripOffset(-largeOffset);
					}
					return;
                }
                else
                {
                    loopFinishedWithoutBeingDraggin = true;
                }
			}
			if (loopFinishedWithoutBeingDraggin)
			{
				// Every listed button loses its drag flag, so a new press over a button is needed
				// to drag again.
				for (int i = 0; i < scrollbarButtons.Length; i += 1)
				{
					scrollbarButtons[i].beingDragged = false;
				}
			}
		}
	}
}
