/*
 * Drives a progress bar whose fill comes from stretching a container's right anchor to the
 * completed fraction, with a text label alongside. One entry point fills it from a task's current
 * and max values, optionally reparenting and repositioning it first. The other fills it from the
 * account's achievement totals and also toggles a congratulations line. Both activate the bar
 * last, and HideProgressBar deactivates it.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class ProgressBar : TallowBehaviour
	{
		[Header("Progress Bar")]
		public RectTransform rectTransform;
		public RectTransform resizableContainer;
		public Text text_progress;
		public Text text_congrats;
		public bool moveAnchoredPosition;

		public void ShowAndSetProgress(Task task, Transform newParent)
		{
			if ((bool)newParent)
			{
				// Passing false keeps the bar's local layout values instead of its world position.
				base.transform.SetParent(newParent, false);
			}
			if (moveAnchoredPosition)
			{
				rectTransform.anchoredPosition = new Vector2(-16f, -40f);
			}
			SetPercentageDone(task.PercentageDone);
			StringBuilder stringBuilder = new StringBuilder();
			string currentValueText = NumberFormatter.FormatNumber(task.CurrentValue);
			string maxValueText = NumberFormatter.FormatNumber(task.maxValue);
			stringBuilder.Add(GetString("COMMON_Progress")).AddColonAndSpace()
				.Add(currentValueText)
				.Add(" / ")
				.Add(maxValueText);
			text_progress.text = stringBuilder.ToString();
			SetActiveIfNeeded();
		}

		public void ShowForAchievements()
		{
			int totalAchievements = game.account.TotalAchievements;
			int totalAchievementsCompleted = game.account.TotalAchievementsCompleted;
			// The float cast avoids integer division; for example, 1 of 4 gives 0.25, shown as
			// 25%.
			float completedFraction = (float)totalAchievementsCompleted / totalAchievements;
			int completedPercent = Mathf.FloorToInt(completedFraction * 100f);
			SetPercentageDone(completedFraction);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Add(GetString("Achievement_AchievementsEarned")).AddColonAndSpace().Add(totalAchievementsCompleted)
				.Add(" / ")
				.Add(totalAchievements)
				.Add(" (")
				.Add(completedPercent)
				.Add("%)");
			text_progress.text = stringBuilder.ToString();
			if (totalAchievementsCompleted >= totalAchievements)
			{
				text_congrats.text = GetString("Achievement_Congratulations_Exclaim");
				text_congrats.SetActiveIfNeeded();
			}
			else
			{
				text_congrats.SetInactiveIfNeeded();
			}
			SetActiveIfNeeded();
		}

		public void HideProgressBar()
		{
			SetInactiveIfNeeded();
		}

		private void SetPercentageDone(float percentage)
		{
			// anchorMax.x sets the fill width as a fraction of the parent, so a value of 0.25
			// fills a quarter.
			resizableContainer.anchorMax = new Vector2(percentage, 1f);
		}
	}
}
