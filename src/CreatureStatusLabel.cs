/*
 * Animates one label in a creature's status panel. It pops in from 1.3 to normal scale over 0.25
 * seconds, then idles while an optional bevel ring drains with a debuff countdown. On FadeOut it
 * shrinks its width, scale and alpha to zero over 0.25 seconds before returning to the panel's
 * pool. The panel calls SetText, ApplyBuffProfile and then OnCreated.
 */
using UnityEngine;

namespace Tallowmere2
{
	using UnityEngine.UI;

	public class CreatureStatusLabel : TallowBehaviour {
		[Header("Creature Status Label")]
		public CreatureStatusPanel parentPanel;
		[Header("Assigned @ Runtime")]
		public Timer timer = new Timer();
		public Timer debuffTimer = new Timer();
		[SerializeField] private Text text_hidden1;
		[SerializeField] private Text text_hidden2;
		[SerializeField] private Text text_visible;
		public CanvasGroup canvasGroup;
		public Image image_background;
		public Image image_circle;
		public Image image_icon;
		public LayoutElement layoutElement;
		public RectTransform rectTransform;
		public Image innerArcFadeTop;
		public Image innerArcFadeBottom;
		public Image circleBevel;
		public Color circleBevelColor_red;
		public Color circleBevelColor_green;

		public CreatureStatusLabelState state;
		public BuffProfile buffProfile;
		public float widthBeforeFadingOut;
		public bool useDebuffTimer;

		private const string fakePadding = "          ";

		/// <summary>
		/// A positive duration resumes the countdown from secondsElapsed: 10 seconds with 4 elapsed
		/// starts the timer at 40% done, so the ring shows 60% full. Zero or less means no
		/// countdown and a full ring.
		/// </summary>
		public void OnCreated(float debuffTimerDuration, float secondsElapsed) {
			timer.SetNewDuration(0.25f);
			if (debuffTimerDuration > 0f) {
				useDebuffTimer = true;
				debuffTimer.SetDurationAndPercentageDone(debuffTimerDuration, secondsElapsed / debuffTimerDuration);
			} else {
				useDebuffTimer = false;
				circleBevel.fillAmount = 1f;
			}
			enabled = true;
			canvasGroup.alpha = 1f;
			state = CreatureStatusLabelState.DoingIntroAnimation;
			// Running Update here applies the 1.3 starting scale on the first frame.
			Update();
		}

		public void SetText(string newString) {
			// Only text_hidden1 gets the space prefix; the other two texts carry the plain string.
			text_hidden1.text = New.StringBuilder(fakePadding).Add(newString).ToString();
			text_hidden2.text = newString;
			text_visible.text = newString;
		}

		public void ApplyBuffProfile(BuffProfile newBuffProfile) {
			buffProfile = newBuffProfile;
			image_background.color = buffProfile.labelBackgroundColor;
			image_circle.color = buffProfile.labelBackgroundColor;
			image_icon.sprite = buffProfile.labelSprite;
			innerArcFadeTop.color = buffProfile.labelInnerArcFadeColor;
			Color innerArcFadeBottomColor = buffProfile.labelInnerArcFadeColor;
			// The bottom arc uses the same color at a fixed alpha of 0.329.
			innerArcFadeBottomColor.a = 0.329f;
			innerArcFadeBottom.color = innerArcFadeBottomColor;
			// Good buffs get a green bevel and bad ones a red bevel; any other goodness hides it.
			if (buffProfile.goodness == BuffGoodness.IsGood) {
				circleBevel.color = circleBevelColor_green;
				circleBevel.SetActiveIfNeeded();
			} else if (buffProfile.goodness == BuffGoodness.IsBad) {
				circleBevel.color = circleBevelColor_red;
				circleBevel.SetActiveIfNeeded();
			} else {
				circleBevel.SetInactiveIfNeeded();
			}
		}

		public void FadeOut() {
			// The current width is captured so the layout width can shrink from it to zero.
			widthBeforeFadingOut = rectTransform.sizeDelta.x;
			state = CreatureStatusLabelState.FadingOut;
			timer.SetNewDuration(0.25f);
			enabled = true;
			Update();
		}

		public void ReturnToPool() {
			buffProfile = null;
			parentPanel.currentLabels.Remove(this);
			parentPanel.availableLabels.Add(this);
			gameObject.SetActive(false);
			image_icon.transform.localRotation = Quaternion.identity;
			// -1 is the LayoutElement value for no preferred width, so a reused label sizes from
			// its content again.
			layoutElement.preferredWidth = -1f;
		}

		void Update() {
			if (useDebuffTimer) {
				circleBevel.fillAmount = debuffTimer.PercentageRemaining;
			}
			// ShowingIdle has no case, so an idle label only keeps its ring updated.
			switch (state) {
				case CreatureStatusLabelState.DoingIntroAnimation:
					float scale = Mathf.Lerp(1.3f, 1f, timer.PercentageDoneSmoothStep);
					transform.localScale = new Vector3(scale, scale, scale);
					if (timer.IsDone) {
						state = CreatureStatusLabelState.ShowingIdle;
					}
					break;
				case CreatureStatusLabelState.FadingOut:
					float percentageSmooth = timer.PercentageDoneSmoothStep;
					// At halfway, smoothstep gives 0.5, so scale and alpha are 0.5 and the width
					// is half of widthBeforeFadingOut.
					float percentageFademeister = Mathf.Lerp(1f, 0f, percentageSmooth);
					layoutElement.preferredWidth = Mathf.Lerp(widthBeforeFadingOut, 0f, percentageSmooth);
					transform.localScale = new Vector3(percentageFademeister, percentageFademeister, percentageFademeister);
					canvasGroup.alpha = percentageFademeister;
					if (timer.IsDone) {
						ReturnToPool();
					}
					break;
			}
		}
	}
}
