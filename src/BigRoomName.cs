/*
 * Shows a room-name banner with a coloured background, holds it for visibleDuration, then fades it
 * out and turns itself off. RevealWithRoomName fills the texts, sets full alpha and enters
 * Visible. Update moves Visible to FadingOut once the timer is done, and FadingOut to Null with
 * the object deactivated. BeginFadingOutIfNeeded shortens the hold only for an active, visible
 * banner, so the fade begins almost at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class BigRoomName : TallowBehaviour
	{
		[Header( "Big Room Name" )]

		public BigRoomNameState state;
		
		public CanvasGroup canvasGroup;
		
		public Text hiddenText;
		public Text visibleText;
		
		public Image backgroundImage;

		public float visibleDuration;
		public float fadeDuration;
		
		public SoundEffectProfile soundEffect;

		public RectTransform container;
		
		public Timer timer = new Timer();


		public void HideImmediately()
		{
			SetInactiveIfNeeded();
		}

		public void RevealWithRoomName( string newRoomName, Color backgroundColor )
		{
			// Both Text components always get the same string.
			hiddenText.text = newRoomName;
			visibleText.text = newRoomName;
			backgroundImage.color = backgroundColor;

			timer.SetNewDuration( visibleDuration );
			
			state = BigRoomNameState.Visible;
			canvasGroup.alpha = 1f;
			
			SetActiveIfNeeded();
		}

		public void BeginFadingOutIfNeeded()
		{
			if ( gameObject.activeSelf && state == BigRoomNameState.Visible )
			{
				// Show for only 0.01 seconds instead
				timer.SetNewDuration( 0.01f );
			}
		}

		private void Update()
		{
			switch ( state )
			{
				case BigRoomNameState.Visible :
				{
					if ( timer.IsDone )
					{
						state = BigRoomNameState.FadingOut;
						
						// The fade runs at 40% length while the chest modifier UI is visible; for
						// example, fadeDuration 1 gives 0.4 seconds.
						float newFadeDuration
							= ( game.ModifierUIForChest.ModifierUIIsVisible ? fadeDuration * 0.4f
						                                                      : fadeDuration );
							
						timer.SetNewDuration( newFadeDuration );
					}

					break;
				}
				case BigRoomNameState.FadingOut :
				{
					// SmoothStep eases alpha from 1 to 0 over the timer's progress: at 0.5 done
					// the alpha is 0.5, and it changes slowest near the ends.
					canvasGroup.alpha = Mathf.SmoothStep( 1f, 0f, timer.PercentageDone );

					if ( timer.IsDone )
					{
						state = BigRoomNameState.Null;
						gameObject.SetActive(false);
					}

					break;
				}
			}
		}

	}
}
