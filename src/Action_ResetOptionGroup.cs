using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_ResetOptionGroup : Action
	{
		/// <summary>
		/// The option group this action resets; it selects both the displayed strings and what
		/// ExecuteAction passes to Options.ResetOptions.
		/// </summary>
		OptionGroup group;



		public Action_ResetOptionGroup(OptionGroup newGroup)
		{
			group = newGroup;
		}

		
		
		public override string Title
		{
			get
			{
				return GetString("Option_Reset");
			}
		}

		public override string RightPanelTitle
		{
			get
			{
				switch (group)
				{
					case OptionGroup.Audio: return GetString("Option_ResetAudio");
					case OptionGroup.Input: return GetString("Option_ResetInput");
					case OptionGroup.Advanced: return GetString("Option_ResetAdvanced");
					case OptionGroup.Video: return GetString("Option_ResetVideo");
					case OptionGroup.Cosmetic: return GetString("Option_ResetCosmeticEffects");
					case OptionGroup.Input_Mouse: return GetString("Option_ResetMouseOptions");
					case OptionGroup.Input_KeyboardBindings: return GetString("Option_ResetKeyBindings");
					case OptionGroup.Input_ControllerBindings: return GetString("Option_ResetControllerBindings");
					case OptionGroup.Input_Touchscreen: return GetString("Option_ResetTouchscreenSettings");
				}
				// Any group without a case above falls through to this placeholder text instead of
				// a localized string.
				return "<ResetOptionGroup.Name>";
			}
		}

		public override string Description
		{
			get
			{
				switch (group)
				{
					case OptionGroup.Audio: return GetString("Option_ResetAudio_Description");
					case OptionGroup.Input: return GetString("Option_ResetInput_Description");
					case OptionGroup.Advanced: return GetString("Option_ResetAdvanced_Description");
					case OptionGroup.Video: return GetString("Option_ResetVideo_Description");
					case OptionGroup.Cosmetic: return GetString("Option_ResetCosmeticEffects_Description");
					case OptionGroup.Input_Mouse: return GetString("Option_ResetMouseOptions_Description");
					case OptionGroup.Input_KeyboardBindings: return GetString("Option_ResetKeyBindings_Description");
					case OptionGroup.Input_ControllerBindings: return GetString("Option_ResetControllerBindings_Description");
					case OptionGroup.Input_Touchscreen: return GetString("Option_ResetTouchscreenSettings_Description");
				}
				return "<ResetOptionGroup.Description>";
			}
		}

		public override string ConfirmText
		{
			get
			{
				// The confirm button reuses the reset title, so both read the same localized
				// string.
				return Title;
			}
		}

		public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
		{
			get
			{
				return db.glyphProfile_touchscreenReload;
			}
		}



		public override void ExecuteAction()
		{
			// Resetting is handed entirely to Options.ResetOptions for the stored group.
			Options.ResetOptions(group);
		}
	}
}
