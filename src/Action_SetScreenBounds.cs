/*
 * Percentage setting for whichever option ID is given, kept between 95 and 100 and changed by one
 * point per press. The option is fetched through game.GetOption each time it is read, and the
 * current value appears as a percentage in yellow in the menu title and in white in the right
 * panel.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_SetScreenBounds : Action
	{
		OptionID optionID;



		public Action_SetScreenBounds(OptionID newOptionID)
		{
			optionID = newOptionID;
		}



		Option option
		{
			get
			{
				return game.GetOption(optionID);
			}
		}

		

		public override string Title
		{
			get
			{
				return New.StringBuilder(option.Title).AddColonAndSpace().
					Add(CanvasMenu.WrapStringAsYellow(New.StringBuilder((ushort)option.ByteAmount).
					Add("%").ToString())).
					ToString();
			}
		}

		public override string RightPanelTitle
		{
			get
			{
				return New.StringBuilder(option.Title).AddColonAndSpace().
					Add(New.StringBuilder((ushort)option.ByteAmount).
					Add("%").ToString().WrapAsWhite()).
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
				return New.StringBuilder(option._DefaultByteAmount.ToString()).Add("%").ToString();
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

		public override bool DimConfirmButton
		{
			get
			{
				// Decrease is dimmed at 95 or below, the same lower bound the decrease action
				// keeps.
				return option.ByteAmount <= 95;
			}
		}

		public override bool DimConfirmButton_Secondary
		{
			get
			{
				return option.ByteAmount >= 100;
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



		public override void ExecuteAction()
		{
			byte byteAmount = option.ByteAmount;
			// Decrease subtracts 1 only above 95, so from 97 two presses reach 95 and a third does
			// nothing.
			if (byteAmount > 95)
			{
				byteAmount--;
				option.SetByte(byteAmount, true);
			}
		}

		public override void ExecuteAction_Secondary()
		{
			byte byteAmount = option.ByteAmount;
			// Increase adds 1 only below 100, so a value inside 95 to 100 stays within that range.
			if (byteAmount < 100)
			{
				byteAmount++;
				option.SetByte(byteAmount, true);
			}
		}
	}
}
