using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	/// <summary>
	/// A text-entry box. Typed characters collect in RealtimeInput and are copied into the
	/// CustomString being edited only when applied, so a cancelled edit leaves the string as it
	/// was. The box fades in and out on unscaled time, since menus pause the game.
	/// </summary>
	public class InputPrompt : TallowBehaviour
	{
		const float FadeDuration = 0.15f;
		const float CaretPauseDuration = 0.35f;
		const float CaretFadeDuration = 0.15f;
		const char Backspace = '\b';

		[Header("Input Prompt")]
		public CanvasGroup canvasGroup;
		public Text text_label;
		public Text text_input;
		public Text text_placeholder;
		public Color caretColor = Color.white;

		[Header("Assigned @ Runtime")]
		public InputPromptState state;
		public InputPromptCaretState caretState;
		public CustomString customString;
		public Action actionOnConfirm;
		[SerializeField] private string realtimeInput = "";
		[SerializeField] private string placeholderString = "";
		public Timer fadeTimer = new Timer { useUnscaledTime = true };
		public Timer caretTimer = new Timer { useUnscaledTime = true };
		private float caretAlpha;
		private readonly StringBuilder sb = new StringBuilder();

		/// <summary>
		/// True while fading in or shown; a prompt that is fading out no longer takes input.
		/// </summary>
		public bool IsShowing
		{
			get { return state == InputPromptState.FadingIn || state == InputPromptState.Showing; }
		}

		public string RealtimeInput
		{
			get { return realtimeInput; }
		}

		/// <summary>
		/// Shows the prompt for a string, keeping whatever input it already holds. The label is
		/// hidden when none is given.
		/// </summary>
		public void ShowPromptForCustomString(CustomString newCustomString, LanguageString labelLanguageString)
		{
			customString = newCustomString;
			actionOnConfirm = null;

			if (labelLanguageString)
			{
				text_label.text = labelLanguageString.LocalisedString;
				text_label.SetActiveIfNeeded();
			}
			else
			{
				text_label.SetInactiveIfNeeded();
			}

			state = InputPromptState.FadingIn;
			fadeTimer.SetNewDuration(FadeDuration);
			canvasGroup.alpha = 0f;
			caretState = InputPromptCaretState.Pause0;
			caretTimer.SetNewDuration(CaretPauseDuration);
			SetActiveIfNeeded();
			enabled = true;
			UpdateDisplayedText();
		}

		/// <summary>
		/// Shows the prompt starting with the given text; actionOnConfirm runs once the input is
		/// applied by confirming. The game's main prompt also puts its game state on the stack.
		/// </summary>
		public void ShowPromptForCustomString(CustomString newCustomString, LanguageString labelLanguageString, Action newActionOnConfirm, string startingText)
		{
			ShowPromptForCustomString(newCustomString, labelLanguageString);
			actionOnConfirm = newActionOnConfirm;
			ApplyNewText(startingText);

			if (this == game.inputPrompt)
			{
				db.gameState_usingInputPrompt.AddToStackIfNeeded();
			}
		}

		/// <summary>
		/// Adds this frame's typed characters to the input. Backspace removes the last character;
		/// line breaks are left to the callers, which read Return themselves. Returns whether the
		/// input changed.
		/// </summary>
		public bool AmendRealtimeInputWithInputThisFrame()
		{
			string typed = Input.inputString;
			if (string.IsNullOrEmpty(typed))
			{
				return false;
			}

			string oldInput = realtimeInput;
			sb.Clear().Append(realtimeInput);
			foreach (char c in typed)
			{
				if (c == Backspace)
				{
					if (sb.Length > 0)
					{
						sb.Length--;
					}
				}
				else if (!char.IsControl(c) && CanAddCharacter(c, sb.Length))
				{
					sb.Append(c);
				}
			}
			realtimeInput = sb.ToString();

			if (realtimeInput == oldInput)
			{
				return false;
			}
			UpdateDisplayedText();
			return true;
		}

		/// <summary>
		/// Digits-only strings take only digits, and a string's maxLength caps the input. Without a
		/// string being edited, anything goes.
		/// </summary>
		bool CanAddCharacter(char c, int currentLength)
		{
			if (!customString)
			{
				return true;
			}
			if (customString.onlyAllowNumbers && !char.IsDigit(c))
			{
				return false;
			}
			return customString.maxLength == 0 || currentLength < customString.maxLength;
		}

		public void ApplyInputToCustomString()
		{
			if (customString)
			{
				customString.SetStringAndTrimIfNeeded(realtimeInput);
			}
		}

		/// <summary>
		/// Confirms the edit: the input goes into the string, the prompt fades out, the confirm
		/// action runs, and an open menu redraws to show the new value.
		/// </summary>
		public void ApplyInputToCustomStringAndFadeOut()
		{
			ApplyInputToCustomString();
			FadeOutInputPrompt();

			Action action = actionOnConfirm;
			actionOnConfirm = null;
			if (action != null)
			{
				action.ExecuteAction();
			}

			if (canvasMenu.IsActive)
			{
				canvasMenu.leftPanel.UpdateMenuItemAppearances();
				canvasMenu.UpdateRightPanelAndButtons();
			}
		}

		/// <summary>
		/// Starts hiding the prompt without touching the string, so on its own it cancels the
		/// edit.
		/// </summary>
		public void FadeOutInputPrompt()
		{
			if (!IsShowing)
			{
				return;
			}

			state = InputPromptState.FadingOut;
			fadeTimer.SetNewDuration(FadeDuration);

			if (this == game.inputPrompt)
			{
				db.gameState_usingInputPrompt.RemoveFromStackIfNeeded();
			}
		}

		public void Clear()
		{
			ApplyNewText("");
		}

		/// <summary>
		/// Replaces the input, e.g. with a line recalled from history. The string's limits apply.
		/// </summary>
		public void ApplyNewText(string newText)
		{
			sb.Clear();
			if (newText != null)
			{
				foreach (char c in newText)
				{
					if (CanAddCharacter(c, sb.Length))
					{
						sb.Append(c);
					}
				}
			}
			realtimeInput = sb.ToString();
			UpdateDisplayedText();
		}

		public void SetPlaceholderString(string newPlaceholderString)
		{
			placeholderString = newPlaceholderString ?? "";
			text_placeholder.text = placeholderString;
		}

		/// <summary>
		/// The placeholder shows only while the given input is empty.
		/// </summary>
		public void UpdatePlaceholderText(string input)
		{
			text_placeholder.text = placeholderString;
			if (string.IsNullOrEmpty(input))
			{
				text_placeholder.SetActiveIfNeeded();
			}
			else
			{
				text_placeholder.SetInactiveIfNeeded();
			}
		}

		void UpdateDisplayedText()
		{
			bool isPassword = customString && customString.isPassword;
			sb.Clear().Append(isPassword ? String.GetPasswordStars(realtimeInput) : realtimeInput);

			// The caret is drawn as a coloured bar after the text, so it follows the text whatever
			// its alignment.
			Color color = caretColor;
			color.a *= caretAlpha;
			sb.Append(color.ToColorTag()).Append("|</color>");
			text_input.text = sb.ToString();

			if (text_placeholder)
			{
				UpdatePlaceholderText(realtimeInput);
			}
		}

		void Update()
		{
			switch (state)
			{
				case InputPromptState.FadingIn:
					canvasGroup.alpha = fadeTimer.PercentageDone;
					if (fadeTimer.IsDone)
					{
						canvasGroup.alpha = 1f;
						state = InputPromptState.Showing;
					}
					break;

				case InputPromptState.FadingOut:
					canvasGroup.alpha = fadeTimer.PercentageRemaining;
					if (fadeTimer.IsDone)
					{
						canvasGroup.alpha = 0f;
						state = InputPromptState.Null;
						enabled = false;
						SetInactiveIfNeeded();

						DevBar devBar = game.devBar;
						if (devBar && devBar.inputPrompt == this)
						{
							devBar.OnInputPromptFinishedFadingOut();
						}
						return;
					}
					break;
			}

			UpdateCaret();
		}

		/// <summary>
		/// Blinks the caret: hidden, fading in, shown, fading out, hidden, and round again.
		/// </summary>
		void UpdateCaret()
		{
			if (caretTimer.IsDone)
			{
				switch (caretState)
				{
					case InputPromptCaretState.Pause0: caretState = InputPromptCaretState.FadingIn; caretTimer.SetNewDuration(CaretFadeDuration); break;
					case InputPromptCaretState.FadingIn: caretState = InputPromptCaretState.Pause1; caretTimer.SetNewDuration(CaretPauseDuration); break;
					case InputPromptCaretState.Pause1: caretState = InputPromptCaretState.FadingOut; caretTimer.SetNewDuration(CaretFadeDuration); break;
					case InputPromptCaretState.FadingOut: caretState = InputPromptCaretState.Pause2; caretTimer.SetNewDuration(CaretPauseDuration); break;
					default: caretState = InputPromptCaretState.FadingIn; caretTimer.SetNewDuration(CaretFadeDuration); break;
				}
			}

			float newCaretAlpha;
			switch (caretState)
			{
				case InputPromptCaretState.FadingIn: newCaretAlpha = caretTimer.PercentageDone; break;
				case InputPromptCaretState.Pause1: newCaretAlpha = 1f; break;
				case InputPromptCaretState.FadingOut: newCaretAlpha = caretTimer.PercentageRemaining; break;
				default: newCaretAlpha = 0f; break;
			}

			if (newCaretAlpha != caretAlpha)
			{
				caretAlpha = newCaretAlpha;
				UpdateDisplayedText();
			}
		}
	}
}
