/*
 * Fades a controls panel in and out. BecomingVisible raises alpha and slides the panel up 5 units,
 * Visible updates each row every frame, and BecomingHidden reverses the fade and slide before
 * deactivating mainGameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class ControlsPanel : TallowBehaviour
	{
		// Properties
		[Header("Controls Panel")]
		public GameObject mainGameObject;
		public RectTransform mainRectTransform;
		public CanvasGroup canvasGroup;
		public ControlsPanelRow[] rows;
		public float fadeDuration;
		public Color rowBorderColor_default;
		public Color rowBorderColor_green;

		[Header("Assigned @ Runtime")]
		public Player player;
		public ControlsPanelState state;
		public bool hasBeenShownThisSession;
		public  Timer timer = new Timer();








		// Methods
		public void OnAppAwake()
		{
			// Hides the panel at once and marks it as not yet shown.
			HideControlsPanel(true);
			hasBeenShownThisSession = false;
		}
		public bool IsActive => mainGameObject.activeSelf;

		public void HideControlsPanel(bool hideImmediately)
		{
			if( hideImmediately ) {
				mainGameObject.SetInactiveIfNeeded();
				enabled = false;
				state = ControlsPanelState.Null;
			} else {
				// A gradual hide restarts the timer with fadeDuration and calls Update now so the
				// first fade step applies at once.
				timer.SetNewDuration( fadeDuration );
				enabled = true;
				state = ControlsPanelState.BecomingHidden;
				Update();
			}
		}

		public void ShowControlsPanel(Player newPlayer)
		{
		}

		private void Update()
		{
			switch( state )
			{
				case ControlsPanelState.BecomingVisible:
				{
					canvasGroup.alpha = timer.PercentageDoneSmoothStep;
					Vector2 anchoredPosition = mainRectTransform.anchoredPosition;
					anchoredPosition.y = Mathf.Lerp(-5f, 0f, timer.PercentageDoneSmoothStep);
					mainRectTransform.anchoredPosition = anchoredPosition;
					if( timer.IsDone )
						state = ControlsPanelState.Visible;
					break;
				}
				case ControlsPanelState.Visible:
					foreach( ControlsPanelRow row in rows )
						row.OnUpdate();
					break;
				case ControlsPanelState.BecomingHidden:
				{
					// Alpha eases from 1 to 0 while the panel drops from y 0 to -5.
					canvasGroup.alpha = timer.PercentageRemainingSmoothStep;
					Vector2 anchoredPosition = mainRectTransform.anchoredPosition;
					anchoredPosition.y = Mathf.Lerp(0f, -5f, timer.PercentageDoneSmoothStep);
					mainRectTransform.anchoredPosition = anchoredPosition;
					if( timer.IsDone ) {
						state = ControlsPanelState.Null;
						enabled = false;
						mainGameObject.SetActive(false);
					}
					break;
				}
			}
		}
	}
}
