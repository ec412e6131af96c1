/*
 * Drives one pooled notification panel through a timed cycle: it fades and slides in, stays, fades
 * out, collapses vertically, then goes back to the pool. SetNotification fills the panel and
 * restarts the cycle. Each frame Update advances the state on the shared timer and stacks the
 * panel below the previous entry in the system's currentDivs list. While a panel above is still
 * appearing, the panels below follow its smoothed bottom edge, so the stack slides down instead of
 * jumping.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class NotificationDiv : TallowBehaviour
	{
		[Header("Notification Div")]
		public NotificationDivState state;

		public Timer timer = new Timer();
		[SerializeField]
		private Notification notification;
		public Image image;
		public Text text_title;
		public Text textComponent;
		public Text hiddenTextComponent;
		public CanvasGroup canvasGroup;
		public RectTransform rectTransform;
		public RectTransform topLeftPoint;
		public RectTransform bottomLeftPoint;
		public Image image_titleBackground_top;
		public Image image_titleBackground_bottom;
		public Image image_bottomGlow;
		
		[Header("White Overlay")]
		public Image whiteOverlay;
		public Color whiteOverlayColorFull;
		public Color whiteOverlayColorNull;

		public bool IsAppearing
		{
			get
			{
				return state == NotificationDivState.Appearing;
			}
		}

		// -------------------- METHODS --------------------

		public void SetNotification(Notification newNotification)
		{
			notification = newNotification;
			Sprite icon = notification.sprite;
			if (icon)
			{
				image.sprite = icon;
				NotificationSystem ns = game.notificationSystem;
				// Sprites registered as grey icons are tinted with the system's grey colour; every
				// other sprite is shown untinted.
				image.color = ns.greyIcons.Contains(icon) ? ns.greyColor : Color.white;
				image.SetActiveIfNeeded();
			}
			else
			{
				image.SetInactiveIfNeeded();
			}
			NotificationColorProfile cp = notification.colorProfile;
			text_title.text = notification.title.ToUpper();
			text_title.color = cp.textTitleColor;
			textComponent.text = notification.description;
			hiddenTextComponent.text = notification.description;
			image_titleBackground_top.color = cp.titleBackgroundColor_top;
			image_titleBackground_bottom.color = cp.titleBackgroundColor_bottom;
			image_bottomGlow.color = cp.bottomGlowColor;
			// The 0.35 second timer times the appear phase. Resetting alpha, scale and the overlay
			// undoes whatever an earlier use of this pooled panel left behind.
			timer.SetNewDuration(0.35f);
			canvasGroup.alpha = 1;
			transform.localScale = Vector3.one;
			whiteOverlay.SetActiveIfNeeded();
			state = NotificationDivState.Appearing;
			// Calling Update immediately positions and styles the panel in the same frame it is
			// filled.
			Update();
		}

		private void Update()
		{
			// Position
			NotificationSystem ns = game.notificationSystem;
			if (ns.currentDivs.Count > 0)
			{
				// Index 0 is the newest panel, because DisplayNotification inserts at the front;
				// that panel aligns with the top of the template's parent.
				int myIndex = ns.currentDivs.IndexOf(this);
				float topY;
				if (myIndex == 0)
				{
					topY = ns.divPrefab.transform.parent.position.y;
				}
				else
				{
					NotificationDiv prevDiv = ns.currentDivs[myIndex - 1];
					if (prevDiv.IsAppearing)
					{
						// While the previous panel appears, this panel tracks a smooth step from
						// that panel's top point to its bottom point. For example, at half its
						// timer the target lies halfway, so the stack is pushed down gradually.
						topY = Mathf.SmoothStep(prevDiv.topLeftPoint.position.y, prevDiv.bottomLeftPoint.position.y, prevDiv.timer.PercentageDone);
					}
					else
					{
						topY = prevDiv.bottomLeftPoint.position.y;
					}
				}
				// A gap of 6 units separates stacked panels.
				topY -= 6;
				Vector3 pos = transform.position;
				pos.y = topY;
				if (transform.position != pos)
				{
					transform.position = pos;
				}
			}

			// Behaviour
			switch (state)
			{
				default:
					return;

				case NotificationDivState.Appearing:
					float percentSmooth = timer.PercentageDoneSmoothStep;
					canvasGroup.alpha = percentSmooth;
					whiteOverlay.color = Color.Lerp(whiteOverlayColorFull, whiteOverlayColorNull, percentSmooth);
					Vector2 pos = rectTransform.anchoredPosition;
					// Slides the anchored x from 225 to 100 over the appear phase, following the
					// timer's raw fraction; a fraction of 0.5 gives 162.5.
					pos.x = Mathf.LerpUnclamped(225, 100, timer.PercentageDone);
					rectTransform.anchoredPosition = pos;
					if (timer.IsDone)
					{
						whiteOverlay.gameObject.SetActive(false);
						state = NotificationDivState.Visible;
						// Entering Visible reuses the same timer for the notification's own
						// duration.
						timer.SetNewDuration(notification.duration);
					}
					break;

				case NotificationDivState.Visible:
					if (timer.IsDone)
					{
						state = NotificationDivState.Disappearing;
						timer.SetNewDuration(0.8f);
					}
					break;

				case NotificationDivState.Disappearing:
					canvasGroup.alpha = timer.PercentageRemainingSmoothStep;
					if (timer.IsDone)
					{
						state = NotificationDivState.ShrinkingWhileHidden;
						timer.SetNewDuration(0.5f);
					}
					break;

				case NotificationDivState.ShrinkingWhileHidden:
					// Once the panel is fully transparent, its y scale is smoothed from 1 down to
					// 0 before it is pooled.
					transform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(1, 0, 1), timer.PercentageDoneSmoothStep);
					if (timer.IsDone)
					{
						ReturnToPool();
					}
					break;
			}
		}

		public void ReturnToPool()
		{
			// Setting state to Null makes Update's default branch return early. The panel moves
			// from the displayed list to the pool before it is deactivated.
			state = NotificationDivState.Null;
			NotificationSystem ns = game.notificationSystem;
			ns.currentDivs.Remove(this);
			ns.availableDivs.Add(this);
			gameObject.SetActive(false);
		}
	}
}
