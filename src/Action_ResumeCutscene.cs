/*
 * Menu action that resumes a cutscene by removing the skip-cutscene prompt state and clearing that
 * prompt's alert.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_ResumeCutscene : Action
	{
		public override string ConfirmText
		{
			get
			{
				return GetString("Menus_Resume");
			}
		}



		public override void ExecuteAction()
		{
			db.gameState_promptingToSkipCutscene.RemoveFromStack();
			alertBox.ClearAlertsWithID(AlertID.PromptToSkipCutscene);
		}
	}
}
