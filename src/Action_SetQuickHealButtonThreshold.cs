/*
 * Health-percentage threshold for the quick-heal button, adjusted in steps of 5 between 0 and 100
 * and shown as a percentage such as 35%. Decrease and increase buttons are dimmed at the ends, and
 * each change is saved through SetByte with true.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_SetQuickHealButtonThreshold : Action
	{
		/// <summary>
		/// Step applied by each button press.
		/// </summary>
		const byte increment = 5;
		const byte min = 0;
		const byte max = 100;



		public Action_SetQuickHealButtonThreshold()
		{
		}



		Option_QuickHeal_ShowButton_HealthPercentageThreshold option
		{
			get
			{
				return game.option_quickHeal_showButton_healthPercentageThreshold;
			}
		}

		

		public override string Title
		{
			get
			{
				return New.StringBuilder(option.Title).AddColonAndSpace().
					Add(CanvasMenu.WrapStringAsYellow(PercentageString)).
					ToString();
			}
		}

		/// <summary>
		/// Shared formatter for the current value, used by both titles.
		/// </summary>
		string PercentageString
		{
			get
			{
				return New.StringBuilder((ushort)option.ByteAmount).Add("%").ToString();
			}
		}

		public override string RightPanelTitle
		{
			get
			{
				return New.StringBuilder(option.Title).AddColonAndSpace().
					Add(PercentageString.WrapAsWhite()).
					ToString();
			}
		}

		public override string Description
		{
			get
			{
				return option.Description;
			}
		}

		public override string DefaultInfo
		{
			get
			{
				// The default is formatted the same way, as a whole-number percentage.
				return New.StringBuilder((ushort)option._DefaultByteAmount).Add("%").ToString();
			}
		}

		public override byte TotalConfirmButtonsToShow
		{
			get
			{
				return 2;
			}
		}

		public override string ConfirmText
		{
			get
			{
				return GetString("COMMON_Decrease");
			}
		}

		public override string ConfirmText_Secondary
		{
			get
			{
				return GetString("COMMON_Increase");
			}
		}

		public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
		{
			get
			{
				return db.glyphProfile_touchscreenMinus;
			}
		}

		public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile_Secondary
		{
			get
			{
				return db.glyphProfile_touchscreenPlus;
			}
		}

		public override bool DimConfirmButton
		{
			get
			{
				return option.ByteAmount <= 0;
			}
		}

		public override bool DimConfirmButton_Secondary
		{
			get
			{
				return option.ByteAmount >= 100;
			}
		}



		public override void ExecuteAction()
		{
			byte byteAmount = option.ByteAmount;
			// Decrease subtracts 5 only when above 0, so 35 becomes 30; at 0 nothing changes.
			if (byteAmount > 0)
			{
				byteAmount -= increment;
				option.SetByte(byteAmount, true);
			}
		}

		public override void ExecuteAction_Secondary()
		{
			byte byteAmount = option.ByteAmount;
			// Increase adds 5 only when below 100, so 95 becomes 100, after which the increase
			// button is dimmed.
			if (byteAmount < 100)
			{
				byteAmount += increment;
				option.SetByte(byteAmount, true);
			}
		}
	}
}
