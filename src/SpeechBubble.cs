/*
 * Shows one conversation sentence in a UI bubble above the speaking creature, revealing it one
 * character at a time and following the speaker's screen position each frame. ShowSentence sets
 * the sentence and picks a starting state. LateUpdate then steps a state machine from Appearing or
 * PauseBetweenSentences through DisplayingText to Idle, then FadingOut, and back to Null when
 * pooled. One timer is reused for every timed phase, so each state change sets a new duration.
 * During a restrictive conversation, a main button press finishes the sentence at once, and a
 * later press advances or fades out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class SpeechBubble : TallowBehaviour
	{
		[Header("Speech Bubble")]
		public CanvasGroup canvasGroup;
		public RectTransform rectTransform;
		public Image background;
		public Image innerBorder;
		public Image triangleBackground;
		public Image triangleForeground;
		public Text text_hidden;
		public Text text_visible;
		public RectTransform hiddenTextRectTransform;
		public Transform bottomAnchorPoint;
		public Transform bottomLeftPoint;
		public Transform topRightPoint;

		[Header("Assigned @ Runtime")]
		public ParticleSystem backgroundParticles;
		public SpeechBubbleState state;
		public Sentence sentence;
		/// <summary>
		/// Index of the next character of sentence.theString to reveal; reset to 0 by ShowSentence.
		/// </summary>
		public int characterIndex;
		public Timer timer = new Timer();
		public Timer neckTimer = new Timer();
		public VoiceBox voiceBox;
		public System.Text.StringBuilder sb = new System.Text.StringBuilder();
		/// <summary>
		/// Frame on which the last character appeared; Idle compares it so the press that finished
		/// a sentence cannot also skip it in the same frame.
		/// </summary>
		public int frameNumberFinishedDisplayingText;

		public bool IsIdle
		{
			get
			{
				return state == SpeechBubbleState.Idle;
			}
		}

		public void SetColorProfile( SpeechBubbleColorProfile colorProfile )
		{
			background.color = colorProfile.backgroundColor;
			triangleBackground.color = colorProfile.backgroundColor;

			innerBorder.color = colorProfile.borderColor;
			triangleForeground.color = colorProfile.borderColor;

			text_visible.color = colorProfile.textColor;
		}

		public void ShowSentence( Sentence newSentence )
		{
			sentence = newSentence;
			characterIndex = 0;
			sb.Clear();

			// A pooled bubble (Null) scales in over 0.14 s, and an idle one waits 0.0775 s with
			// blank text. A bubble that is still appearing, pausing or typing restarts typing from
			// the first character at once.
			if( state == SpeechBubbleState.Null )
			{
				state = SpeechBubbleState.Appearing;
				SetText( " " );

				backgroundParticles.SetActiveIfNeeded();
				backgroundParticles.Clear();
				timer.SetNewDuration( 0.14f );
			}
			else if( state == SpeechBubbleState.Idle )
			{
				state = SpeechBubbleState.PauseBetweenSentences;
				SetText( " " );
				const float DurationBetweenSentences = 0.0775f;
				timer.SetNewDuration( DurationBetweenSentences );
			}
			else
			{
				state = SpeechBubbleState.DisplayingText;
			}
			// Enabling resumes LateUpdate, and the direct call applies the new state in this same
			// frame.
			enabled = true;
			LateUpdate();
		}
		
		private void SetText( string theString )
		{
			text_hidden.text = theString;
			text_visible.text = theString;

			// A neck bob is only requested once neckTimer has run out, and the timer is handed to
			// the rotator.
			if( neckTimer.IsDone )
			{
				voiceBox.creatureBody.neckRotator.BobNeckForTalkingIfNeeded( neckTimer );
			}
		}

		private void LateUpdate()
		{
			_LateUpdate( false );
		}

		private void _LateUpdate( bool hurryUp )
		{
			// hurryUp is only decided on the outer call, because recursive calls pass true. After
			// a press, PreventInput enables the preventer, and while it stays enabled later frames
			// skip this check.
			if( !hurryUp && db2.gameState_performingConversation_restrictive.IsOnStack && !game.inputPreventer.enabled )
			{
				if
				(
					state == SpeechBubbleState.PauseBetweenSentences ||
					state == SpeechBubbleState.Appearing ||
					state == SpeechBubbleState.DisplayingText ||
					state == SpeechBubbleState.Idle
				)
				{
					if( db2.gameState_performingConversation_restrictive.creatureThatStartedConversation.player.AnyMainButtonIsDown )
					{
						hurryUp = true;
						game.inputPreventer.PreventInput();
					}
				}
			}

			float scaleFactor;

			switch( state )
			{
				case SpeechBubbleState.Appearing:

					// Without a hurry, the scale eases from 0 to 1 along the timer's smoothstep
					// curve; with one, it jumps straight to 1.
					scaleFactor = hurryUp ? 1 : Mathf.Lerp( 0, 1, timer.PercentageDoneSmoothStep );
					transform.localScale = new Vector3( scaleFactor, scaleFactor, scaleFactor );

					ResizeParticleSystem( 1 );
					
					if( timer.IsDone | hurryUp )
					{
						state = SpeechBubbleState.DisplayingText;
						if( hurryUp )
						{
							// Each recursive call with hurryUp reveals one more character until
							// Idle is reached, so the whole sentence appears this frame, with
							// recursion depth near the sentence length.
							_LateUpdate( hurryUp );
							return;
						}
					}
					break;

				case SpeechBubbleState.PauseBetweenSentences:

					if( timer.IsDone | hurryUp )
					{
						state = SpeechBubbleState.DisplayingText;
					}
					break;

				case SpeechBubbleState.DisplayingText:
					if( timer.IsDone | hurryUp )
					{
						char c = sentence.theString[characterIndex];
						sb.Add( c );

						string str = sb.ToString();
						SetText( str );
						characterIndex++;
						voiceBox.PlaySoundEffectIfNeeded( c );

						// The sentence is done once the index passes the last character: record
						// the frame, go idle and straighten the neck.
						if( characterIndex > sentence.theString.Length - 1 )
						{
							frameNumberFinishedDisplayingText = Time.frameCount;
							state = SpeechBubbleState.Idle;
							ResetNeckToZero();
						}
						else
						{
							const float DurationBetweenCharacters = 0.0268f;

							float duration = DurationBetweenCharacters;
							// Pauses scale the 0.0268 s base: 0.0804 s after ',', '!' or '?', and
							// 0.3216 s after a '.' whose previous character is also '.'. In "...",
							// the second dot gets the long pause, and so does the third unless it
							// ends the sentence.
							if( c == ',' || c == '!' || c == '?' )
							{
								duration *= 3;
							}
							else if( c == '.' && characterIndex >= 2 && sentence.theString[characterIndex - 1] == '.' && sentence.theString[characterIndex - 2] == '.' )
							{
								duration *= 12;
							}
							timer.SetNewDuration( duration );
						}

						ResizeParticleSystem( 1 );

						if( hurryUp )
						{
							_LateUpdate( hurryUp );
							return;
						}
					}
					break;
				case SpeechBubbleState.Idle:
					ResizeParticleSystem( 1 );
					if( hurryUp )
					{
						// The frame check stops a hurry that just finished typing this frame from
						// also advancing the conversation.
						if( frameNumberFinishedDisplayingText != Time.frameCount )
						{
							var conv = voiceBox.conversation;
							int index = conv.GetIndexOfSentence( sentence );
							// Shows the conversation's next sentence, or fades out after the last
							// one.
							if( index < conv.TotalSentences - 1 )
							{
								var nextSentence = conv.GetSentence( index + 1 );
								ShowSentence( nextSentence );
							}
							else
							{
								FadeOut();
							}
						}
					}
					break;
				case SpeechBubbleState.FadingOut:

					// Shrinks from 1 to 0 on the smoothstep curve, with the particles at half the
					// bubble's scale; the bubble is pooled when the timer ends.
					scaleFactor = Mathf.Lerp( 1, 0, timer.PercentageDoneSmoothStep );
					transform.localScale = new Vector3( scaleFactor, scaleFactor, scaleFactor );
					ResizeParticleSystem( scaleFactor * 0.5f );

					if( timer.IsDone )
					{
						ReturnToPool();
					}
					break;
			}

			if( voiceBox )
			{
				// The speaker's screen point is multiplied by the UI downscale factor; for
				// example, (800, 600) with a factor of 0.5 gives an anchored position of (400,
				// 300).
				Vector2 pos = game.gameCamera.UnityCamera.WorldToScreenPoint( voiceBox.transform.position );

				float downscale = game.option_uiScale.DownscalePercentage;
				pos.x *= downscale;
				pos.y *= downscale;
				rectTransform.anchoredPosition = pos;
			}
		}

		void ResizeParticleSystem( float scaleMultiplier )
		{
			// Fits the emitter to the corner points: the shape is raised by half the height and
			// scaled to width × height. Emission is 20 per second per unit of width, so a
			// 3-unit-wide bubble emits 60 per second.
			backgroundParticles.transform.position = bottomAnchorPoint.position;

			var shape = backgroundParticles.shape;
			{
				Vector2 topRight = topRightPoint.position;
				Vector2 bottomLeft = bottomLeftPoint.position;

				float yOffset = Mathf.Abs( topRight.y - bottomLeft.y ) * 0.5f;
				shape.position = new Vector3( 0, yOffset, 0 );
			}
			{
				float width = Mathf.Abs( topRightPoint.position.x - bottomLeftPoint.position.x );
				float height = Mathf.Abs( topRightPoint.position.y - bottomLeftPoint.position.y );

				shape.scale = new Vector3( width, height, 1 );

				float rateOverTime = width * 20;
				var emission = backgroundParticles.emission;
				emission.rateOverTime = rateOverTime;
			}
			backgroundParticles.transform.localScale = transform.localScale * scaleMultiplier;
		}

		public void FadeOut()
		{
			// Repeated calls while already fading do nothing, so actionOnEnd runs once per fade.
			if( state == SpeechBubbleState.FadingOut )
			{
				return;
			}

			var gameState = db2.gameState_performingConversation_restrictive;
			if( gameState.IsOnStack )
			{
				// Taking the restrictive conversation state off the stack ends the button-press
				// hurry checks in _LateUpdate.
				gameState.RemoveFromStack();
			}

			ResetNeckToZero();
			state = SpeechBubbleState.FadingOut;
			timer.SetNewDuration( 0.22f );
			LateUpdate();

			var conv = voiceBox.conversation;
			conv.actionOnEnd?.ExecuteAction();
		}

		void ResetNeckToZero()
		{
			voiceBox.creatureBody.neckRotator.MakeNeckLookStraight();
		}

		public void ReturnToPool()
		{
			if( voiceBox )
			{
				ResetNeckToZero();
			}
			// Unlinks the bubble and the voice box from each other.
			voiceBox.speechBubble = null;
			voiceBox = null;
			backgroundParticles.gameObject.SetActive( false );
			state = SpeechBubbleState.Null;

			var canvas = game.speechBubbleCanvas;
			var currBubbles = canvas.currentBubbles;
			var availBubbles = canvas.availableBubbles;
			// Moves the bubble from the active list to the free list, and hides the canvas once no
			// bubbles are active.
			currBubbles.Remove( this );
			availBubbles.Add( this );
			gameObject.SetActive( false );

			int count = currBubbles.Count;
			if( count == 0 )
			{
				canvas.gameObject.SetActive( false );
			}
		}
	}
}
