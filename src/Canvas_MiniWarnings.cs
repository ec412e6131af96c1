/*
 * Shows a short banner warning, either a localised message in red or a multiplayer request naming
 * a player in blue. The banner holds for 2.75 seconds, fades over 0.25 seconds, and then its
 * object deactivates. Both ShowWarning overloads set the text and colours and then share
 * _ShowWarning, which resets the alpha, timer and scalers and enters Showing. Update moves Showing
 * to FadingOut when the timer ends, then hides the object when the fade timer ends.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class Canvas_MiniWarnings : TallowBehaviour
	{
		// Properties
		[Header("Canvas_MiniWarnings")]
		public CanvasGroup canvasGroup;
		/// <summary>
		/// _SetText writes the same string to text_hidden and text_visible.
		/// </summary>
		public Text text_hidden;
		public Text text_visible;
		public Scaler scaler;
		public Scaler scaler_fadeOut;
		public SoundEffectProfile warningSound;

		[Header("Streak")]
		public Image streak;
		public Color color_streak_red;
		public Color color_streak_blue;

		[Header("Soft Shadow")]
		public SoftShadow softShadow;
		public Color color_softShadow_red;
		public Color color_softShadow_blue;

		[Header("Bevel")]
		public Bevel bevel;
		public Color color_bevel_red;
		public Color color_bevel_blue;

		[Header("Assigned @ Runtime")]
		public LanguageString languageString;

		private MiniWarningState state;
		public Timer timer = new Timer();
		public const float ShowingDuration = 2.75f;
		private const float FadingDuration = 0.25f;

		private enum MiniWarningState : byte
		{
			Null,
			Showing,
			FadingOut
		}






		// Methods
		public void ShowWarning( LanguageString newLanguageString )
		{
			languageString = newLanguageString;
			UpdateText();
			SetColors( MiniWarningType.GenericRed );
			warningSound.PlaySoundEffect();
			_ShowWarning();
		}

		public void ShowWarning( MiniWarningType warningType, PlayerStruct fromPlayerStruct )
		{
			switch( warningType )
			{
				case MiniWarningType.PlayerWantsToUseWaypoint:
				{
					SetColors( warningType );
					languageString = null;
					// The [player_x] placeholder in the localised text is replaced with the
					// requesting player's name.
					StringBuilder sb = New.StringBuilder( GetString( "Multiplayer_PlayerXWantsToUseWaypoint" ) );
					sb.Replace( "[player_x]", fromPlayerStruct.Name );
					_SetText( sb.ToString() );
					break;
				}
				case MiniWarningType.PlayerWantsToAdvance:
				{
					SetColors( warningType );
					languageString = null;
					StringBuilder sb = New.StringBuilder( GetString( "Multiplayer_PlayerXWantsToAdvance" ) );
					sb.Replace( "[player_x]", fromPlayerStruct.Name );
					_SetText( sb.ToString() );
					break;
				}
				case MiniWarningType.PlayerWantsToGoBack:
				{
					SetColors( warningType );
					languageString = null;
					StringBuilder sb = New.StringBuilder( GetString( "Multiplayer_PlayerXWantsToGoBack" ) );
					sb.Replace( "[player_x]", fromPlayerStruct.Name );
					_SetText( sb.ToString() );
					break;
				}
				default:
				{
					// An unhandled warning type logs an error and shows nothing.
					Debug.LogError("ERROR: Canvas_MiniWarnings.ShowWarning >> No case for warningType " + warningType);
					return;
				}
			}
			_ShowWarning();
		}

		private void SetColors(MiniWarningType warningType)
		{
			// Only GenericRed uses the red colour set; every other type uses blue.
			if (warningType == MiniWarningType.GenericRed)
			{
				streak.color = color_streak_red;
				softShadow.effectColor = color_softShadow_red;
				bevel.shadowColor = color_bevel_red;
			}
			else
			{
				streak.color = color_streak_blue;
				softShadow.effectColor = color_softShadow_blue;
				bevel.shadowColor = color_bevel_blue;
			}
		}

		private void _ShowWarning()
		{
			canvasGroup.alpha = 1f;
			timer.SetNewDuration(ShowingDuration);
			SetActiveIfNeeded();
			state = MiniWarningState.Showing;
			scaler.BeginScaling();
			// Turns off the fade-out scaler, which Update starts only once the showing time ends.
			scaler_fadeOut.enabled = false;
			Update();
		}

		public void UpdateText()
		{
			// Re-applies the localised message when one is set; player warnings have none, so
			// their text is kept.
			if( languageString )
				_SetText( languageString.LocalisedString );
		}

		private void _SetText( string newString )
		{
			text_hidden.text = newString;
			text_visible.text = newString;
		}

		private void Update()
		{
			MiniWarningState state = this.state;
			switch (state)
			{
			case MiniWarningState.Showing:
				if( timer.IsDone )
				{
					this.state = MiniWarningState.FadingOut;
					timer.SetNewDuration(FadingDuration);
					scaler_fadeOut.BeginScaling();
				}
				break;
			case MiniWarningState.FadingOut:
				// FadingOut remains the state after deactivation until the next _ShowWarning sets
				// Showing.
				if( timer.IsDone )
					gameObject.SetInactiveIfNeeded();
				break;
			}
		}
	}
}
