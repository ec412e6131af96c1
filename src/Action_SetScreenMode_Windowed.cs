/*
 * Radio-button counterpart of the full-screen item. It is selected while Screen.fullScreen is
 * false, and applying it switches to windowed mode through App.SetFullScreen with false.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public class Action_SetScreenMode_Windowed : Action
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
				return !Screen.fullScreen;
			}
		}



		public override string Title
		{
			get
			{
				return GetString("ScreenMode_Windowed");
			}
		}

		public override string Description
		{
			get
			{
				// The description puts the mode name in large yellow text between the general
				// prompt and the mode's own description.
				return New.StringBuilder(GetString("ScreenMode_SetScreenMode")).AddDoubleNewLine().
					Add(CanvasMenu.WrapStringAsLargeAndYellow(GetString("ScreenMode_Windowed"))).
					AddDoubleNewLine().
					Add(GetString("ScreenMode_Windowed_Description")).
					ToString();
			}
		}



		public override void ExecuteAction()
		{
			App.SetFullScreen(false, "Action_SetScreenMode_Windowed.ExecuteAction");
		}
	}
}
