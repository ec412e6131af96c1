/*
 * Shows one skill as an icon. SetSkill binds the skill and sprite. EnableGlow toggles glow and
 * border, and either snaps the scale or, over 0.1 or 0.5 seconds, shrinks it from 1.15 to its
 * resting size through Update. Resting size is 1 inside a QuasiModalCanvas or while this is the
 * level-up canvas's current icon, else 0.85.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Tallowmere2
{
	public class LevelUpCanvasIcon : TallowBehaviour
	{
		public void SetSkill(Skill newSkill)
		{
			_skill = newSkill;
			iconImage.sprite = _skill.Profile.icon;
			EnableGlow(false, false);
			gameObject.SetActiveIfNeeded();
		}
		public void EnableGlow(bool enable, bool animate)
		{
			EnableGlow(enable, animate, false);
		}
		public void EnableGlow(bool enable, bool animate, bool longAnimation)
		{
			outerGlowImage.SetActiveAsNeeded(enable);
			selectedBorder.SetActiveAsNeeded(enable);
			if (animate)
			{
				// Enabling the component lets Update run each frame until the timer ends, when it
				// disables itself.
				timer.useUnscaledTime = true;
				timer.SetNewDuration(longAnimation ? 0.5f : 0.1f);
				enabled = true;
				Update();
			}
			else
			{
				float scale;
				if (quasiModalCanvas)
					scale = 1f;
				else
					scale = SmallScale;
				transform.localScale = new Vector3(scale, scale, scale);
			}
			OnGlowEnabled(enable);
		}
		protected virtual void OnGlowEnabled(bool newEnabled)
		{

		}
		private const float smallScale = 0.85f;
		private float SmallScale
		{
			get
			{
				if (quasiModalCanvas)
					return 1f;
				if (game.levelUpCanvas.currentIcon == this)
					return 1f;
				return smallScale;
			}
		}
		private void Update()
		{
			// Halfway through a long animation on the selected icon, smoothed progress 0.5 gives
			// scale 1.075.
			var scale = Mathf.Lerp(1.15f, SmallScale, timer.PercentageDoneSmoothStep);
			transform.localScale = new Vector3(scale, scale, scale);
			if (timer.IsDone)
				enabled = false;
		}
		public Timer timer = new Timer();

		[Header("Level Up Canvas Icon")]
		public Image iconImage;
		public Image outerGlowImage;
		public Image selectedBorder;

		[Header("Assigned @ Runtime")]
		public Skill _skill;

		[Header("Quasi Modal Canvas - Optional")]
		public QuasiModalCanvas quasiModalCanvas;
		public Reward reward, bonusReward;
		public Text quasi_text_name;
		public TouchArea touchArea;
	}
}
