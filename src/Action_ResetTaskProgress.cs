/*
 * Menu action that confirms and performs deletion of achievements and task progress, with a
 * description warning that the step cannot be undone.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_ResetTaskProgress : Action
	{
		public override string Title
		{
			get
			{
				return GetString("Achievement_ResetAchievements");
			}
		}

		public override string Description
		{
			get
			{
				return New.StringBuilder(GetString("Achievement_ResetAchievements_Description")).
					AddDoubleNewLine().
					Add(GetString("COMMON_ThisActionCanNotBeUndone").WrapAsOrangeWarning()).
					ToString();
			}
		}

		public override string ConfirmText
		{
			get
			{
				return GetString("COMMON_Delete");
			}
		}



		public override void ExecuteAction()
		{
			// If the storage type changed during this session, an alert is shown instead and
			// nothing is deleted.
			if (platform.StorageTypeHasChangedThisSession)
			{
				AlertBox.ShowAlert_UnableToDelete_StorageTypeHasChangedThisSession();
				return;
			}

			game.account.DeleteAchievementsAndTaskProgress();
		}
	}
}
