/*
 * Shows one speaker's sentence at a time, revealing it character by character with voice sounds
 * and neck bobs, then waits for input. ShowDialogue sets up the text and picks a starting state.
 * _Update, run from Update each frame, steps through Revealing, ShowingSentence and
 * WaitingForUserInput using one shared timer. Callers poll IsDoneAndUserWantsToProceed or
 * HasFinishedFadingSentence before showing the next line or calling FadeOutSentence or
 * FadeOutDialogueBox. Offline, any player's press speeds up or advances the text. Online, only the
 * host or captain sends a hurry request to the server, and the box reacts when network_hurryUp is
 * set.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class DialogueBox : TallowBehaviour
	{
		[Header( "Dialogue Box" )]
		public CanvasGroup canvasGroup;
		public GameObject characterNameContainer;
		public Text text_characterName_hidden;
		public Text text_characterName_visible;
		public Text text_sentence;
		public Image cornerArrow;
		public Image nameBorder;
		public Image nameFancyBackground;
		public Image nameInnerGlow;
		public Image background;
		public Image outerBorder;
		public Image innerBorderTop;
		public Image innerBorderBottom;
		public Image bottomGlow;
		public Image topBlackFade;
		public Image innerShadow;
		public Image shadowBehindText;
		public RawImage rawImage_curseParticles;
		public ParticleSystemContainer localCurseParticleContainer;
		public Image outerShadow;
		public SkewEffect sentenceSkewEffect;
		public CanvasGroup sentenceCanvasGroup;

		[Header( "Sounds" )]
		public SoundEffectProfile sound_advance;

		[Header( "Color Profiles" )]
		public DialogueBoxColorProfile colorProfile_default;
		public DialogueBoxColorProfile colorProfile_purpleCurse;

		// Assigned @ Runtime
		[Header( "Assigned @ Runtime" )]
		public Timer timer = new Timer();
		/// <summary>
		/// Gates the voice sound and neck bob in ShowText. It is passed to the neck bob call.
		/// </summary>
		private Timer neckTimer = new Timer();
		/// <summary>
		/// Started when a sentence finishes on the host or captain. Once it runs out,
		/// WaitingForUserInput sends the hurry request without any press.
		/// </summary>
		public Timer onlineHostTimer = new Timer();
		public DialogueBoxState state;
		public int characterIndex;
		public StringBuilder sb;
		public string sentence;
		private VoiceBox voiceBox;
		/// <summary>
		/// Set from outside when the server's hurry arrives. Update consumes it for a single frame.
		/// </summary>
		public bool network_hurryUp;

		// ---------------------------------- Colors ------------------------------------------ //

		private DialogueBoxColorProfile currentColorProfile;

		private const float RevealDuration = 0.4f;
		private const float SmallScale = 0.95f;

		/// <summary>
		/// A null or destroyed profile falls back to the default one. Colours are pushed only when
		/// the profile reference changes, so showing consecutive lines with the same profile does
		/// no extra work.
		/// </summary>
		private void ApplyColorProfile( DialogueBoxColorProfile newProfile )
		{
			if ( !newProfile )
			{
				newProfile = colorProfile_default;
			}

			if ( currentColorProfile != newProfile )
			{
				currentColorProfile = newProfile;
				var profile = currentColorProfile;

				text_characterName_visible.color = profile.nameColor;
				nameBorder.color = profile.nameBorderColor;
				nameFancyBackground.color = profile.nameFancyBackgroundColor;
				nameInnerGlow.color = profile.nameInnerGlowColor;

				background.color = profile.backgroundColor;
				outerBorder.color = profile.outerBorderColor;
				innerBorderTop.color = profile.innerBorderColor;
				innerBorderBottom.color = profile.innerBorderColor;
				bottomGlow.color = profile.bottomGlowColor;

				text_sentence.color = profile.textColor;

				cornerArrow.color = profile.arrowColor;

				topBlackFade.SetActiveAsNeeded( profile.enableTopBlackFade );
				innerShadow.SetActiveAsNeeded( profile.enableInnerShadow );
				shadowBehindText.SetActiveAsNeeded( profile.enableShadowBehindText );

				var doCurseParticles = profile.enableCurseParticles;

				// The curse render texture container belongs to the game, not to this box, so this
				// profile flag also switches shared state.
				game.curseDialogueRenderTextureContainer.SetActiveAsNeeded( doCurseParticles );
				rawImage_curseParticles.SetActiveAsNeeded( doCurseParticles );
				localCurseParticleContainer.SetActiveAsNeeded( doCurseParticles );

				if ( profile.enableOuterShadow )
				{
					outerShadow.color = profile.outerShadowColor;
					outerShadow.SetActiveIfNeeded();
				}
				else
				{
					outerShadow.SetInactiveIfNeeded();
				}

				sentenceSkewEffect.EnableBehaviourAsNeeded( profile.skewSentence );
			}
		}

		public bool IsActive
		{
			get
			{
				return gameObject.activeInHierarchy;
			}
		}

		public bool IsDoneAndUserWantsToProceed
		{
			get
			{
				return state == DialogueBoxState.IsDoneAndUserWantsToProceed;
			}
		}

		public bool HasFinishedFadingSentence
		{
			get
			{
				return state == DialogueBoxState.FadingOutSentence && timer.IsDone;
			}
		}

		public void FadeOutSentence()
		{
			// Only the sentence fades. The box stays up, and the state stays here until
			// ShowDialogue replaces it, so HasFinishedFadingSentence turns true once the 0.8
			// second timer runs out.
			state = DialogueBoxState.FadingOutSentence;
			timer.SetNewDuration( 0.8f );
			// Runs one step now so the sentence alpha is set this frame.
			_Update( false );
		}

		public void ShowDialogue( Creature creature, string newSentence, DialogueBoxColorProfile newColorProfile = null )
		{
			var body = creature.body;
			ShowDialogue( body.Name, newSentence, body.voiceBox, newColorProfile );
		}

		public void ShowDialogue( string newSentence, DialogueBoxColorProfile newColorProfile = null )
		{
			ShowDialogue( null, newSentence, null, newColorProfile );
		}

		public void ShowDialogue( string newCharacterName, string newSentence, VoiceBox newVoiceBox, DialogueBoxColorProfile newColorProfile = null )
		{
			ApplyColorProfile( newColorProfile );
			network_hurryUp = false;

			// The advance sound plays only when the user was looking at the corner arrow of a
			// finished line.
			if ( cornerArrow.gameObject.activeSelf && state == DialogueBoxState.IsDoneAndUserWantsToProceed )
			{
				PlayAdvanceSound();
			}

			cornerArrow.SetInactiveIfNeeded();

			// Same speaker as before (equal names, or both empty) after a finished or faded line
			// skips the 0.4 second zoom-in and starts typing after 0.14 seconds. Any other case,
			// including the first line, reveals the box again.
			if ( ( IsDoneAndUserWantsToProceed || HasFinishedFadingSentence ) && ( newCharacterName == text_characterName_hidden.text || ( !Has.Length( newCharacterName ) && !Has.Length( text_characterName_hidden.text ) ) ) )
			{
				state = DialogueBoxState.ShowingSentence;
				timer.SetNewDuration( 0.14f );
			}
			else
			{
				state = DialogueBoxState.Revealing;
				timer.SetNewDuration( RevealDuration );
			}

			// The hidden name text also serves as the record of the previous speaker for the check
			// above.
			text_characterName_hidden.text = newCharacterName;
			text_characterName_visible.text = newCharacterName;
			characterNameContainer.SetActiveAsNeeded( Has.Length( newCharacterName ) );

			text_sentence.text = "";

			sentenceCanvasGroup.alpha = 1f;

			sentence = newSentence;
			voiceBox = newVoiceBox;

			characterIndex = 0;

			if ( sb == null )
			{
				sb = new StringBuilder();
			}
			else
			{
				sb.Clear();
			}

			SetActiveIfNeeded();
			// Re-enables the component in case it was disabled, then types the first step at once
			// instead of waiting a frame.
			enabled = true;

			Update();
		}

		private void ShowText()
		{
			// Shows the first characterIndex + 1 characters and keeps the rest in a fully
			// transparent colour tag, so the full sentence keeps its layout and lines do not
			// rewrap as letters appear. For "Hi!" at index 0 the text is "H" followed by an
			// invisible "i!". At the last index the tail is empty and is left out.
			sb.Clear().Add( sentence.Substring( 0, characterIndex + 1 ) );

			if ( characterIndex < ( sentence.Length - 1 ) )
			{
				sb.Add( "<color=#00000000>" ).Add( sentence.Substring( characterIndex + 1 ) ).AddClosingColorTag();
			}

			text_sentence.text = sb.ToString();

			if ( voiceBox && neckTimer.IsDone )
			{
				voiceBox.creatureBody.neckRotator.BobNeckForTalkingIfNeeded( neckTimer );

				// The sound is chosen from the character just revealed.
				var c = sentence[ characterIndex ];
				voiceBox.PlaySoundEffectIfNeeded( c );
			}
		}

		private void ResetNeckToZero()
		{
			voiceBox?.creatureBody.neckRotator.MakeNeckLookStraight();
		}

		public void FadeOutDialogueBox()
		{
			var targetState = DialogueBoxState.FadingOutCompletely;

			// Repeat calls during the fade neither restart the 0.3 second timer nor replay the
			// sound.
			if ( state != targetState )
			{
				state = targetState;

				PlayAdvanceSound();

				timer.SetNewDuration( 0.3f );
			}
		}

		private void PlayAdvanceSound()
		{
			sound_advance.PlaySoundEffect();
		}

		private void Update()
		{
			// Read and cleared in one place, so one hurry message affects only this frame's step.
			var hurryUp = network_hurryUp;

			if ( network_hurryUp )
			{
				network_hurryUp = false; // reset
			}

			_Update( hurryUp );
		}

		private void SendNetworkMessage_HurryUp()
		{
			// Only one request goes out until waitingToHurryDialogue is cleared elsewhere, so
			// holding a button does not flood the server.
			if ( !network.waitingToHurryDialogue )
			{
				var netID = game.activeHumanPlayers[ 0 ].playerStruct.netID;
				var action = NetworkCutsceneAction.HurryDialogue;
				var scriptedSequence = game.CurrentScriptedSequence;
				// With no scripted sequence running, the Null id is sent.
				var id = scriptedSequence ? scriptedSequence.id : ScriptedSequenceID.Null;
				var otherNetID = NetID.zero;
				var data = new NetworkStruct_NetID_Byte_UShort_NetID( netID, (byte)action, (ushort)id, otherNetID );

				network.message_manageCutscene.SendToServer( data );

				network.waitingToHurryDialogue = true;
			}
		}

		private void _Update( bool hurryUp )
		{
			// While the game is paused, nothing advances, including the fades.
			if ( Time.timeScale <= 0 )
			{
				return;
			}

			float percent, zoom;

			switch ( state )
			{
				default:
					break;

				case DialogueBoxState.Revealing:

					percent = timer.PercentageDoneSmoothStep;
					canvasGroup.alpha = percent;
					// The box zooms from 0.95 to full size while fading in.
					zoom = Mathf.Lerp( SmallScale, 1, percent );

					transform.localScale = new Vector3( zoom, zoom, zoom );

					if ( timer.IsDone )
					{
						state = DialogueBoxState.ShowingSentence;
						timer.SetNewDuration( 0.14f );
					}

					break;

				case DialogueBoxState.ShowingSentence:

					var isOnline = device.IsOnline;
					var isHostOrCaptain = isOnline && device.IsHostOrCaptain;

					if ( APlayerIsPressingSomething )
					{
						if ( isOnline )
						{
							// Online, a press never reveals text here directly. The host or
							// captain asks the server, and the text speeds up only when
							// network_hurryUp comes back. Other clients ignore presses.
							if ( isHostOrCaptain && !hurryUp )
							{
								SendNetworkMessage_HurryUp();
							}
						}
						else
						{
							hurryUp = true;
						}
					}

					// Reveals one more character per timer expiry. On a hurry it reveals the whole
					// sentence this frame.
					if ( timer.IsDone || hurryUp )
					{
						var character = sentence[ characterIndex ];

						ShowText();

						characterIndex++;

						if ( characterIndex > ( sentence.Length - 1 ) )
						{
							ResetNeckToZero();
							state = DialogueBoxState.WaitingForUserInput;

							// The arrow appears offline, or for the host or captain who can
							// advance. Other online clients wait without it.
							if ( !isOnline || isHostOrCaptain )
							{
								cornerArrow.SetActiveIfNeeded();

								if ( isHostOrCaptain )
								{
									onlineHostTimer.SetNewDuration( 2.5f );
								}
							}
						}
						else
						{
							if ( hurryUp )
							{
								// Recursion with hurryUp still true reveals the next character at
								// once. It repeats until the end branch above is taken, so a
								// hurried sentence completes in one frame.
								_Update( hurryUp );
								return;
							}

							// Base delay per character. After ',', '!' or '?' it becomes 0.268
							// seconds (times 10). After the third dot of "..." it becomes about
							// 0.32 seconds (times 12). A single '.' keeps the base delay.
							var newDuration = 0.0268f;

							if ( character == ',' || character == '!' || character == '?' )
							{
								newDuration *= 10;
							}
							else if ( character == '.' && characterIndex >= 3 && sentence[ characterIndex - 2 ] == '.' && sentence[ characterIndex - 3 ] == '.' )
							{
								newDuration *= 12;
							}

							timer.SetNewDuration( newDuration );
						}
					}

					break;

				case DialogueBoxState.WaitingForUserInput:

					if ( device.IsOnline )
					{
						// Online, only the server's hurry completes the line, even for the host or
						// captain who requested it.
						if ( hurryUp )
						{
							state = DialogueBoxState.IsDoneAndUserWantsToProceed;
						}
						else if ( device.IsHostOrCaptain && ( onlineHostTimer.IsDone || APlayerIsPressingSomething ) )
						{
							SendNetworkMessage_HurryUp();
						}
					}
					else if ( APlayerIsPressingSomething )
					{
						state = DialogueBoxState.IsDoneAndUserWantsToProceed;
					}

					break;

				case DialogueBoxState.FadingOutSentence:

					// The state is not changed here. Callers detect the end through
					// HasFinishedFadingSentence.
					sentenceCanvasGroup.alpha = timer.PercentageRemainingSmoothStep;

					break;

				case DialogueBoxState.FadingOutCompletely:

					percent = timer.PercentageDoneSmoothStep;
					canvasGroup.alpha = Mathf.Lerp( 1f, 0f, percent );

					if ( timer.IsDone )
					{
						// After the 0.3 second fade the box deactivates and returns to Null, so
						// the next ShowDialogue reveals it fresh.
						state = DialogueBoxState.Null;
						SetInactiveIfNeeded();
					}

					break;

				case DialogueBoxState.IsDoneAndUserWantsToProceed:

					break;
			}
		}

		private bool APlayerIsPressingSomething
		{
			get
			{
				// True when any active human player pressed forward, back or jump this frame.
				// Otherwise the result is whether the left mouse button went down.
				foreach ( var player in game.activeHumanPlayers )
				{
					if ( player.menusGoForward.isDown || player.menusGoBack.isDown || player.jump.isDown )
					{
						return true;
					}
				}

				return Input.GetMouseButtonDown( 0 );
			}
		}
	}
}
