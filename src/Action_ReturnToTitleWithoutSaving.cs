/*
 * Menu action that returns to the title screen, adding the returning-to-title state to the stack
 * only if needed.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_ReturnToTitleWithoutSaving : Action
	{
		public override string ConfirmText
		{
			get
			{
				return GetString("GameOver_ReturnToTitle");
			}
		}



		public override void ExecuteAction()
		{
			db.gameState_returningToTitleScreen.AddToStackIfNeeded();
		}
	}
}
