/*
 * Shows a message over a button for three seconds, then fades it over half a second and
 * deactivates it. DisplayMessage sets both texts, resets the lerper, starts the scaler and enters
 * Showing. Update moves Showing to FadingOut and FadingOut to Null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class ButtonPopUpMessage : TallowBehaviour
	{
		private enum MessageState : byte
		{
			Null,
			Showing,
			FadingOut
		}

		[Header( "Button Pop-up Message" )]

		public Text text_visible;
		public Text text_hidden;
		
		public CanvasGroupLerper canvasGroupLerper;
		
		public Scaler scaler;
		
		private MessageState state;
		
		[Header( "Assigned @ Runtime" )]
		
		public Timer timer = new Timer();


		public void DisplayMessage( string newMessage )
		{
			text_visible.text = newMessage;
			text_hidden.text = newMessage;
			
			canvasGroupLerper.Reset();
			
			state = MessageState.Showing;
			
			scaler.BeginScaling();
			
			timer.useUnscaledTime = true;
			timer.SetNewDuration( 3f );

			gameObject.SetActiveIfNeeded();

			enabled = true;
			
			// Calling Update directly runs the state check at once instead of waiting for the next
			// frame.
			Update();
		}

		public void HideMessageImmediately()
		{
			gameObject.SetInactiveIfNeeded();
		}

		void Update()
		{
			switch ( state )
			{
				case MessageState.Showing :
				{
					if ( timer.IsDone )
					{
						const float fromValue = 1f;
						const float toValue = 0f;
						const float lerpDuration = 0.5f;
						
						canvasGroupLerper.FadeOut( fromValue, toValue, lerpDuration );

						// The timer is set to the lerp length, so the object turns off when the
						// fade ends.
						timer.SetNewDuration( lerpDuration );

						state = MessageState.FadingOut;
					}

					break;
				}
				case MessageState.FadingOut :
				{
					if ( timer.IsDone )
					{
						state = MessageState.Null;

						gameObject.SetInactiveIfNeeded();
					}

					break;
				}
			}
		}
	}
}
