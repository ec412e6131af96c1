/*
 * Shows the level-up window for one player. BeginShowingForPlayer recycles the icon pool, fills it
 * with three random skill prefabs plus each skill the creature already has, and pushes a game
 * state that FadeOut pops again. Update moves from Appearing (fade, slide and blur in) to Visible,
 * where ProcessInput handles navigation and learning, and from FadingOut back to Null.
 * SetCurrentIcon keeps glow, text and buttons in step with currentIcon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
namespace Tallowmere2
{
	public class LevelUpCanvas : TallowBehaviour
	{
		public void HardReset()
		{
			state = LevelUpCanvasState.Null;
			gameObject.SetActive(false);
		}
		public void BeginShowingForPlayer(Player newPlayer)
		{
			// While this state is already on the stack a second request is ignored, so an open
			// window is never restarted.
			if (db.gameState_usingLevelUpCanvas.IsOnStack)
				return;
			player = newPlayer;
			db.gameState_usingLevelUpCanvas.AddToStack();
			state = LevelUpCanvasState.Appearing;
			// Every icon from the previous showing is hidden and returned to the pool, taken from
			// the end so RemoveAt shifts nothing.
			while (currentIcons.Count > 0)
			{
				int index = currentIcons.Count - 1;
				var icon = currentIcons[index];
				icon._skill = null;
				currentIcons.RemoveAt(index);
				availableIcons.Add(icon);
				icon.gameObject.SetActive(false);
			}

			bool hasSkillsToLearn = false, hasSkillsToUpgrade = false;
			var skills = player.creature.creatureStruct.skills;
			// The random prefabs come first and the creature's own skills follow; this fixes the
			// icon order, and the first entry is the one selected at start, so at least one skill
			// is needed for currentIcons[0].
			skillsToShow = db.GetRandomSkillPrefabs(3, skills, game.seedFactory_generic);
			foreach (var kvp in skills)
			{
				var skill = kvp.Value;
				skillsToShow.Add(skill);
			}

			foreach (var skill in skillsToShow)
			{
				CreateIconForSkill(skill);
				if (skill.pointsInvested == 0)
					hasSkillsToLearn = true;
				else hasSkillsToUpgrade = true;
			}
			SetCurrentIcon(currentIcons[0], false);

			if (hasSkillsToLearn & hasSkillsToUpgrade)
				text_windowTopSubtitle.text = GetString("LevelUp_SelectASkillToLearnOrUpgrade");
			else if (hasSkillsToLearn)
				text_windowTopSubtitle.text = GetString("LevelUp_SelectASkillToLearn");
			else if (hasSkillsToUpgrade)
				text_windowTopSubtitle.text = GetString("LevelUp_SelectASkillToUpgrade");
			else Debug.LogWarning("WARNING: Need to sort out a case here");

			openSound.PlaySoundEffect();
			game.gameCamera.postProcessingProfile.SetDepthOfFieldEnabled(true);
			text_windowTitle.text = GetString("COMMON_LevelUp").ToUpper();
			timer.SetNewDuration(fadeDuration);
			enabled = true;
			gameObject.SetActive(true);
			// Calling Update now applies the Appearing state at the start of its timer, so the
			// first drawn frame begins transparent and lowered.
			Update();
		}
		/// <summary>
		/// Takes a pooled icon when one exists, otherwise clones currentIcons[0]; so before any
		/// showing at least one icon must already sit in currentIcons or availableIcons.
		/// </summary>
		private LevelUpCanvasIcon CreateIconForSkill(Skill skill)
		{
			LevelUpCanvasIcon icon;
			if (availableIcons.Count > 0)
			{
				int index = availableIcons.Count - 1;
				icon = availableIcons[index];
				availableIcons.RemoveAt(index);
			}
			else
			{
				var templateIcon = currentIcons[0];
				icon = Instantiate(templateIcon, templateIcon.transform.parent);
			}
			currentIcons.Add(icon);
			icon.transform.SetAsLastSibling();
			icon.SetSkill(skill);
			return icon;
		}
		public void FadeOut()
		{
			closeSound.PlaySoundEffect();
			db.gameState_usingLevelUpCanvas.RemoveFromStack();
			state = LevelUpCanvasState.FadingOut;
			timer.SetNewDuration(fadeDuration);
			enabled = true;
			Update();
		}

		private LevelUpCanvasIcon NextIcon
		{
			get
			{
				// Wraps around: with five icons index 4 goes to 0, and an icon not in the list
				// (IndexOf gives -1) also yields 0.
				int indexOf = currentIcons.IndexOf(currentIcon);
				int index;
				if (indexOf >= currentIcons.Count - 1)
					index = 0;
				else index = indexOf + 1;
				return currentIcons[index];
			}
		}
		private LevelUpCanvasIcon PrevIcon
		{
			get
			{
				// Wraps the other way: index 0, or -1 when not found, yields the last icon.
				int indexOf = currentIcons.IndexOf(currentIcon);
				int index;
				if (indexOf <= 0)
					index = currentIcons.Count - 1;
				else index = indexOf - 1;
				return currentIcons[index];
			}
		}
		private void SetCurrentIcon(LevelUpCanvasIcon icon, bool animate)
		{
			SetCurrentIcon(icon, animate, false);
		}
		private void SetCurrentIcon(LevelUpCanvasIcon icon, bool animate, bool longAnimation)
		{
			var oldIcon = currentIcon;
			// currentIcon is set before EnableGlow so the icon's SmallScale sees itself as
			// selected and rests at full size.
			currentIcon = icon;
			currentIcon.EnableGlow(true, animate, longAnimation);
			if (oldIcon && oldIcon != currentIcon)
				oldIcon.EnableGlow(false, false);

			var skill = currentIcon._skill;
			skillPointGroup.ShowSkillPoints(skill.pointsInvested, skill.MaximumPoints);
			text_skillName.text = skill.Name;
			text_skillSubtitle.text = skill.Subtitle;

			var sb = new StringBuilder();
			// The description is sized 18, then each detail follows a blank line inside one colour
			// tag, with numbers for the points currently invested.
			sb.Add("<size=18>").Add(skill.Description).Add("</size>");
			var details = skill.Details;
			if (details.Length > 0)
			{
				sb.Add(db.modifierColorProfile_default.mainTextColor.ToColorTag());
				foreach (var detail in details)
				{
					sb.AddDoubleNewLine().Add(detail.GetNameAndNumbersAsString(skill.pointsInvested));
				}
				sb.Add("</color>");
			}
			text_skillDescription.text = sb.ToString();

			if (animate)
				canvasMenu.changeSelectionSoundProfile.PlaySoundEffect();
			UpdateButtons();
		}
		private void UpdateButtons()
		{
			button_cancel.UpdateButton(player, player.menusGoBack, GetString("COMMON_Close"), null);
			// Confirm reads Learn for a skill with no points and Upgrade otherwise, and is hidden
			// when the skill cannot take more points.
			if (currentIcon._skill.CanBeUpgraded)
			{
				string str = currentIcon._skill.pointsInvested == 0 ? "COMMON_Learn" : "COMMON_Upgrade";
				button_confirm.UpdateButton(player, player.menusGoForward, GetString(str), null);
				button_confirm.SetActiveIfNeeded();
			}
			else
			{
				button_confirm.SetInactiveIfNeeded();
			}
		}
		private void ProcessInput()
		{
			// At most one action is handled per frame, in this order; navigation repeats while
			// held, while back and confirm act on release.
			if (player.menusNavigateLeft.isHeld_repeatTickThisFrame)
			{
				SetCurrentIcon(PrevIcon, true);
				return;
			}
			if (player.menusNavigateRight.isHeld_repeatTickThisFrame)
			{
				SetCurrentIcon(NextIcon, true);
				return;
			}
			if (player.menusGoBack.isUp)
			{
				FadeOut();
				return;
			}
			if (player.menusGoForward.isUp)
			{
				var creatureStruct = player.creature.creatureStruct;
				// Spending needs at least one soul group and a skill that can still be upgraded.
				if (creatureStruct.TotalSoulGroups > 0 && currentIcon._skill.CanBeUpgraded)
				{
					// For a new skill the icon switches to the Skill object that
					// LearnOrUpgradeSkill returns; for an invested one the return is ignored and
					// the icon keeps its object.
					if (currentIcon._skill.pointsInvested == 0)
						currentIcon._skill = creatureStruct.LearnOrUpgradeSkill(currentIcon._skill.SkillID);
					else creatureStruct.LearnOrUpgradeSkill(currentIcon._skill.SkillID);
					SetCurrentIcon(currentIcon, true, true);
					skillPointGroup.GreatestInvestedPoint.sparkles.Emit(20);
					learnSound.PlaySoundEffect();
				}
			}
		}
		private void Update()
		{
			switch (state)
			{
				case LevelUpCanvasState.Appearing:
					float percentageDone_appear = timer.PercentageDoneSmoothStep;
					canvasGroup.alpha = Mathf.Lerp(0f, 1f, percentageDone_appear);
					// With offset 20 and smoothed progress 0.5, the panel sits at y -10 with alpha
					// 0.5 and blur 1.
					var p = Mathf.Lerp(-offset, 0f, percentageDone_appear);
					innerContainer.anchoredPosition = new Vector2(0f, p);
					game.gameCamera.postProcessingProfile.SetBlur(percentageDone_appear * 2f);
					if (timer.IsDone)
						state = LevelUpCanvasState.Visible;
					break;

				case LevelUpCanvasState.Visible:
					ProcessInput();
					break;

				case LevelUpCanvasState.FadingOut:
					float percentageDone_disappear = timer.PercentageDoneSmoothStep;
					canvasGroup.alpha = Mathf.Lerp(1f, 0f, percentageDone_disappear);
					var p2 = Mathf.Lerp(0f, -offset, percentageDone_disappear);
					innerContainer.anchoredPosition = new Vector2(0f, p2);
					game.gameCamera.postProcessingProfile.SetBlur(timer.PercentageRemainingSmoothStep * 2f);
					if (timer.IsDone)
					{
						game.gameCamera.postProcessingProfile.SetDepthOfFieldEnabled(false);
						state = LevelUpCanvasState.Null;
						gameObject.SetActive(false);
					}
					break;
			}
		}
		public float offset = 20f;
		public List<LevelUpCanvasIcon> currentIcons = new List<LevelUpCanvasIcon>();
		public List<LevelUpCanvasIcon> availableIcons = new List<LevelUpCanvasIcon>();
		public Timer timer = new Timer();

		[Header("Level Up Canvas")]
		public Canvas canvas;
		public CanvasGroup canvasGroup;
		public RectTransform container;
		public RectTransform innerContainer;
		public float fadeDuration;
		public SkillPointGroup skillPointGroup;
		public Text text_windowTitle, text_windowTopSubtitle;
		public Text text_skillName, text_skillSubtitle, text_skillDescription;
		public SoundEffectProfile openSound, closeSound, learnSound;
		public Button button_cancel, button_confirm;

		[Header("Assigned @ Runtime")]
		public Player player;
		public LevelUpCanvasState state;
		public List<Skill> skillsToShow;
		public LevelUpCanvasIcon currentIcon;
	}
}
