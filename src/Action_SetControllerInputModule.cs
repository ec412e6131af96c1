/*
 * Radio-button menu item for one controller input module type. It is selected when that type
 * matches the current option, and applying it stores the type as a byte and saves it.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_SetControllerInputModule : Action
	{
		ControllerInputModuleType moduleType;



		public Action_SetControllerInputModule(ControllerInputModuleType newModuleType)
		{
			moduleType = newModuleType;
		}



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
				return moduleType == game.option_controllerInputModule.ModuleType;
			}
		}



		public override string Title
		{
			get
			{
				return moduleType.DisplayName();
			}
		}

		public override string RightPanelTitle
		{
			get
			{
				return Title;
			}
		}

		public override string Description
		{
			get
			{
				// The description always ends with an orange restart-required warning after the
				// type's own description.
				string output = New.StringBuilder(moduleType.Description()).AddDoubleNewLine().
					Add(GetString("Option_RestartRequiredDescription").WrapAsOrangeWarning()).
					ToString();
				return output;
			}
		}

		public override string ConfirmText
		{
			get
			{
				return game.CurrentLanguage.nativeString_apply;
			}
		}



		public override void ExecuteAction()
		{
			bool saveToDisk = true;
			game.option_controllerInputModule.SetByte((byte)moduleType, saveToDisk);
		}

		public override string DefaultInfo
		{
			get
			{
				Option_ControllerInputModule option = game.option_controllerInputModule;
				// Default info is shown only when more than one input module exists; otherwise
				// null is returned.
				if (option.TotalInputModules > 1)
					return option.DefaultInputModuleType.DisplayName();
				else
					return null;
			}
		}
	}
}
