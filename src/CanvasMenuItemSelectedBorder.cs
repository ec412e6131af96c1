/*
 * Animates the highlight border of a selected menu item through three states. ZoomingIn shrinks it
 * from largeSizeDelta and fades it from the highlight colour, Null bounces the cursor arrow back
 * and forth, and FadingOut fades the border to nullColor and then deactivates it. ZoomIn and
 * FadeOut start the timed states, and Update advances them each frame; ShowCursor only toggles the
 * arrow's object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class CanvasMenuItemSelectedBorder : MonoBehaviour
	{
		// Properties
		[Header("Canvas Menu Item Selected Border")]
		public Image image;
		public Color highlightColor;
		public Color normalColor;
		public Color nullColor;
		public RectTransform rectTransform;
		public CanvasMenuItemSelectedBorderState state;
		public Timer timer = new Timer();
		public Timer cursorBounceTimer = new Timer();

		[Header("Size Delta")]
		public Vector2 normalSizeDelta;
		public Vector2 largeSizeDelta;

		[Header("Cursor Image")]
		public Image cursorImage;
		public RectTransform cursorImageRectTransform;
		public Vector2 cursorImageFarLeftAnchoredPosition;
		public Vector2 cursorImageSmallLeftAnchoredPosition;
		public Vector2 cursorImageNormalAnchoredPosition;
		public float cursorBounceDuration;
		public bool cursorGoingEast;
		public Color cursorColorFull;
		public Color cursorColorNull;







		// Methods
		private void UpdateCursor()
		{
			// Eases between the small-left and normal cursor positions using the bounce timer.
			// Each time the timer finishes, it restarts and the direction flips, which makes the
			// cursor bounce.
			if(cursorGoingEast)
			{
				cursorImageRectTransform.anchoredPosition = Vector2.Lerp(cursorImageSmallLeftAnchoredPosition, cursorImageNormalAnchoredPosition, cursorBounceTimer.PercentageDoneSmoothStep);
			}
			else
			{
				cursorImageRectTransform.anchoredPosition = Vector2.Lerp(cursorImageNormalAnchoredPosition, cursorImageSmallLeftAnchoredPosition, cursorBounceTimer.PercentageDoneSmoothStep);
			}
			if(cursorBounceTimer.IsDone)
			{
				cursorBounceTimer.SetNewDuration(cursorBounceDuration);
				cursorGoingEast = !cursorGoingEast;
			}
		}

		public void ShowCursor(bool show)
		{
			if(show)
			{
				cursorImageRectTransform.SetActiveIfNeeded();
			}
			else
			{
				cursorImageRectTransform.SetInactiveIfNeeded();
			}
		}

		public void SetState_Normal()
		{
			ShowCursor(true);
			// Null is the resting state, in which Update runs the cursor bounce.
			state = CanvasMenuItemSelectedBorderState.Null;
			rectTransform.sizeDelta = normalSizeDelta;
			gameObject.SetActive(true);
			image.color = normalColor;
			cursorImage.color = cursorColorFull;
			cursorImage.gameObject.SetActive(true);
			cursorImageRectTransform.anchoredPosition = cursorImageNormalAnchoredPosition;
			enabled = true;
		}

		public void SetState_Hidden()
		{
			gameObject.SetActive(false);
		}

		public void ZoomIn()
		{
			// Resets to the normal look first, then calls Update directly so the zoom values apply
			// at once rather than on the next frame.
			SetState_Normal();
			state = CanvasMenuItemSelectedBorderState.ZoomingIn;
			timer.SetNewDuration(0.1f);
			enabled = true;
			Update();
		}

		public void FadeOut()
		{
			cursorImage.gameObject.SetActive(false);
			state = CanvasMenuItemSelectedBorderState.FadingOut;
			timer.SetNewDuration(0.1f);
			enabled = true;
		}

		private void Update()
		{
			switch( state )
			{
				case CanvasMenuItemSelectedBorderState.Null:
					UpdateCursor();
					break;
				case CanvasMenuItemSelectedBorderState.ZoomingIn:
				{
					float v = timer.PercentageDoneSmoothStep;
					rectTransform.sizeDelta = Vector2.Lerp(largeSizeDelta, normalSizeDelta, v);
					image.color             = Color.Lerp(highlightColor, normalColor, v);
					cursorImageRectTransform.anchoredPosition = Vector2.Lerp(cursorImageFarLeftAnchoredPosition, cursorImageNormalAnchoredPosition, v);
					cursorImage.color       = Color.Lerp(cursorColorNull, cursorColorFull, v);
					// When the zoom ends, the bounce starts at the normal position and heads
					// toward the small-left position.
					if(timer.IsDone)
					{
						state = CanvasMenuItemSelectedBorderState.Null;
						cursorBounceTimer.SetNewDuration(cursorBounceDuration);
						cursorGoingEast = false;
					}
					break;
				}
				case CanvasMenuItemSelectedBorderState.FadingOut:
					image.color = Color.Lerp(normalColor, nullColor, timer.PercentageDoneSmoothStep);
					if (timer.IsDone)
					{
						// After the fade, both the component and its object switch off, and the
						// state returns to Null for a later ZoomIn or SetState_Normal.
						enabled = false;
						state = CanvasMenuItemSelectedBorderState.Null;
						gameObject.SetActive(false);
					}
					break;
			}
		}
	}
}
