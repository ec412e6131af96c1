/*
 * Shows a timed notice that a critical error occurred, naming the key combo of the system player's
 * toggleDevConsole action. Show makes it fully visible for five seconds. Update then fades the
 * canvas alpha out over one second and deactivates the object. While the force-quit-due-to-error
 * game state is on the stack, an already visible canvas is not restarted and the countdown stops
 * advancing.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
namespace Tallowmere2 {
	public class CriticalErrorCanvas : TallowBehaviour {
		[Header("CriticalErrorCanvas")]
		public Text textComponent;
		public Text textComponent_hidden;
		public CanvasGroup canvasGroup;
		public CriticalErrorCanvasState state;
		public Scaler scaler;
		public TouchArea touchArea;
		[Header("Sounds")]
		public SoundEffectProfile errorSound;
		
		public Timer timer = new Timer();
		
		public void Show() {
			if (Application.isPlaying && gameObject) {
				// A second error while force-quitting leaves the canvas as it is; otherwise a
				// repeat call restarts the five seconds.
				if (db.gameState_forceQuittingDueToError.IsOnStack && gameObject.activeSelf) {
					// Don't interrupt
					return;
				}
				scaler.BeginScaling();
				SetActiveIfNeeded();
				
				// Display for 5 seconds
				float secondsUntilHide = 5f;
				timer.SetNewDuration(secondsUntilHide);
				canvasGroup.alpha = 1f;
				textComponent.text = BuildMessage(true);
				// The hidden text gets the same message without the colour tags.
				textComponent_hidden.text = BuildMessage(false);
				errorSound.PlaySoundEffect();
				state = CriticalErrorCanvasState.Showing;
				enabled = true;
				// Calling Update at once runs the Showing state in the same frame rather than
				// waiting for the next one.
				Update();
				return;
			}
		}
		private string BuildMessage(bool addTags) {
			// The message always begins with seven spaces, in both the tagged and the untagged
			// form.
			StringBuilder sb = New.StringBuilder("       ");
			if (addTags) {
				sb.Add("<color=#fcff00>");
			}
			sb.Add(GetString("HUD_CriticalError")).AddPeriodAndSpace();
			if (addTags) {
				sb.AddClosingColorTag();
			}
			sb.Add(GetString("HUD_PleaseCheckLogForDetails"));
			sb.AddColonAndSpace();
			if (addTags) {
				sb.Add("<color=#ffde00>");
			}
			bool useGlyphs = true;
			sb.Add(game.systemPlayer.toggleDevConsole.MainKeyCodeCombo.GetLocalisedName(useGlyphs));
			if (addTags) {
				sb.AddClosingColorTag();
			}
			return sb.ToString();
		}
		private void Update() {
			switch (state) {
				case CriticalErrorCanvasState.Showing: {
					if (db.gameState_forceQuittingDueToError.IsOnStack) {
						// If we panic, don't bother canvas panel
						break;
					}
					if (timer.IsDone) {
						// Fade out
						float fadeOutDuration = 1f;
						timer.SetNewDuration(fadeOutDuration);
						state = CriticalErrorCanvasState.FadingOut;
						// Re-entering Update applies the first fade alpha in the same frame the
						// state changes.
						Update();
						break;
					}
					// Nothing to do here while showing...
					break;
				}
				case CriticalErrorCanvasState.FadingOut: {
					// Alpha follows the smooth-stepped remaining fraction, so it runs from 1 when
					// the fade starts to 0 when Hide is called.
					canvasGroup.alpha = timer.PercentageRemainingSmoothStep;
					if (timer.IsDone) {
						Hide();
					}
					break;
				}
			}
		}
		public void Hide() {
			SetInactiveIfNeeded();
		}
	}
}
