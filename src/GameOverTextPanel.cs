/*
 * Animates one stat panel on the game over screen. The label scales from 1.333 to 1 over 0.25
 * seconds. After a 0.025 second pause, the amount scales from 1.666 to 1 over 0.265 seconds. A
 * 0.33 second hold follows, and then the component disables itself. SetAmountText must run first:
 * it fills both texts and hides them, and BeginLerping then reveals them in turn.
 */
using System.Text;

using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
	/// <summary>
	/// The text panels displayed on the Game Over Screen.
	/// </summary>
	public class GameOverTextPanel : TallowBehaviour {
		[Header("Game Over Text Panel")]
		public Text text_main;
		public Text text_amount;
		public LanguageString languageString_main;
		[Header("Sounds")]
		public SoundEffectProfile sound1;
		public SoundEffectProfile sound2;
		[Header("Assigned @ Runtime")]
		public Timer timer = new Timer();

		public GameOverTextPanelState state;

		public void SetAmountText(string newAmount) {
			StringBuilder sb = new StringBuilder();
			sb.Add(languageString_main.LocalisedString);
			// Turns "[newline]" markers in the localised label into real line breaks.
			sb.Replace("[newline]", "\n");
			text_main.text = sb.ToString();
			text_amount.text = newAmount;
			// Both texts stay hidden until the animation reveals each one.
			text_main.gameObject.SetActive(false);
			text_amount.gameObject.SetActive(false);
		}
		public void BeginLerping() {
			state = GameOverTextPanelState.LerpingMainText;
			if (sound1) {
				sound1.PlaySoundEffect();
			}
			timer.SetNewDuration(0.25f);
			gameObject.SetActive(true);
			text_main.gameObject.SetActive(true);
			enabled = true;
			// Running Update at once sets the enlarged starting scale before the first rendered
			// frame.
			Update();
		}
		private void BeginLerpingAmount() {
			state = GameOverTextPanelState.LerpingAmount;
			if (sound2) {
				sound2.PlaySoundEffect();
			}
			timer.SetNewDuration(0.265f);
			text_amount.gameObject.SetActive(true);
			enabled = true;
			Update();
		}
		private void Update() {
			// One smooth-stepped fraction drives both scale lerps, so each starts large and
			// settles to 1 as its timer finishes.
			float percentage = timer.PercentageDoneSmoothStep;
			switch (state) {
				case GameOverTextPanelState.LerpingMainText: {
					float lerpedScale = Mathf.Lerp(1.333f, 1f, percentage);
					text_main.transform.localScale = new Vector3(lerpedScale, lerpedScale, lerpedScale);
					if (timer.IsDone) {
						state = GameOverTextPanelState.MidPause;
						timer.SetNewDuration(0.025f);
					}
					break;
				}
				case GameOverTextPanelState.MidPause: {
					if (timer.IsDone) {
						// The end of the mid pause chains straight into the amount's animation.
						BeginLerpingAmount();
					}
					break;
				}
				case GameOverTextPanelState.LerpingAmount: {
					float lerpedScale = Mathf.Lerp(1.666f, 1f, percentage);
					text_amount.transform.localScale = new Vector3(lerpedScale, lerpedScale, lerpedScale);
					if (timer.IsDone) {
						state = GameOverTextPanelState.FinalPause;
						timer.SetNewDuration(0.33f);
					}
					break;
				}
				case GameOverTextPanelState.FinalPause: {
					if (timer.IsDone) {
						// Null matches no case, so Update does nothing until BeginLerping is
						// called again.
						state = GameOverTextPanelState.Null;
						enabled = false;
					}
					break;
				}
			}
		}
	}
}
