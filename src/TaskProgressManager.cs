using Steamworks;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Mirrors the task progress kept in the account file onto the platform's stats and
	/// achievements. Only Steam has them here; while Steam is not connected, or its stats have not
	/// arrived, nothing is sent and the account file stays the record, to be sent after the next
	/// import.
	/// </summary>
	public class TaskProgressManager : TallowBehaviour
	{
		[Header("Assigned @ Runtime")]
		[SerializeField] private bool hasShownStatsNotReceivedAlert;

		/// <summary>
		/// Steam answers GetAchievement only once the user's stats have been received, so asking
		/// for any task's achievement tells whether they have.
		/// </summary>
		public bool StatsHaveBeenReceived
		{
			get
			{
				if (!(platform is Platform_Steam) || !platform.IsHookedAndReady)
				{
					return false;
				}

				foreach (Task task in db.list_tasks)
				{
					if (Has.Length(task.steamAchievementApiName))
					{
						return SteamUserStats.GetAchievement(task.steamAchievementApiName, out bool achieved);
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Sends every task that has progress, so the platform catches up with what the imported
		/// account file holds.
		/// </summary>
		public void OnGameImportedAccountFile()
		{
			if (!StatsHaveBeenReceived)
			{
				return;
			}

			foreach (Task task in db.list_tasks)
			{
				if (game.account.dict_taskProgress.ContainsKey(task.id))
				{
					SubmitTaskProgress(task);
				}
			}
		}

		/// <summary>
		/// Sets the task's stat to its current value and, once it is completed, unlocks its
		/// achievement. A completed task is sent only once per session.
		/// </summary>
		public void SubmitTaskProgress(Task task)
		{
			if (task.hasBeenFullyUploadedThisSession || !StatsHaveBeenReceived)
			{
				return;
			}

			if (Has.Length(task.steamStatApiName))
			{
				SteamUserStats.SetStat(task.steamStatApiName, task.CurrentValue);
			}

			if (task.IsCompleted && Has.Length(task.steamAchievementApiName))
			{
				SteamUserStats.SetAchievement(task.steamAchievementApiName);
				task.hasBeenFullyUploadedThisSession = true;
			}

			SteamUserStats.StoreStats();
		}

		/// <summary>
		/// Clears the platform's stats and achievements to match an account whose task progress
		/// was deleted.
		/// </summary>
		public void ResetTasksToZero()
		{
			foreach (Task task in db.list_tasks)
			{
				task.hasBeenFullyUploadedThisSession = false;
			}

			if (!StatsHaveBeenReceived)
			{
				return;
			}

			bool achievementsToo = true;
			SteamUserStats.ResetAllStats(achievementsToo);
		}

		/// <summary>
		/// Warns once per session that the achievements shown come from the account file only, and
		/// that progress might not reach Steam.
		/// </summary>
		public void ShowAlertIfStatsHaveNotBeenReceived()
		{
			if (hasShownStatsNotReceivedAlert || StatsHaveBeenReceived)
			{
				return;
			}

			hasShownStatsNotReceivedAlert = true;
			Alert.ShowSimpleAlert(GetString("COMMON_Warning"), GetString("Steam_DataMightNotBeSaved"));
		}
	}
}
