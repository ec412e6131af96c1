/*
 * Radio-button menu item for full-screen mode. It is selected while Unity reports
 * Screen.fullScreen as true, and applying it calls App.SetFullScreen with true.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public class Action_SetScreenMode_FullScreen : Action
	{
		public override bool ShowRadioButton
		{
			get
			{
				return true;
			}
		}

		public override bool IsSelectedForRadioButton
		{
			get
			{
				return Screen.fullScreen;
			}
		}



		public override string Title
		{
			get
			{
				return GetString("ScreenMode_FullScreen");
			}
		}

		public override string Description
		{
			get
			{
				// The description puts the mode name in large yellow text between the general
				// prompt and the mode's own description.
				return New.StringBuilder(GetString("ScreenMode_SetScreenMode")).AddDoubleNewLine().
					Add(CanvasMenu.WrapStringAsLargeAndYellow(GetString("ScreenMode_FullScreen"))).
					AddDoubleNewLine().
					Add(GetString("ScreenMode_FullScreen_Description")).
					ToString();
			}
		}



		public override void ExecuteAction()
		{
			// The second argument names this method as the source of the change.
			App.SetFullScreen(true, "Action_SetScreenMode_FullScreen.ExecuteAction");
		}
	}
}
