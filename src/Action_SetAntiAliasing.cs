/*
 * Anti-aliasing setting with decrease and increase buttons that step through 0, 2, 4 and 8, shown
 * with an x suffix such as 4x. Each button is dimmed at its end of that range, and every change is
 * passed to SetByte with true.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public class Action_SetAntiAliasing : Action
	{
		Option option;



		public Action_SetAntiAliasing()
		{
			// The option is looked up once at construction and kept for the life of the action.
			option = game.GetOption(OptionID.AntiAliasing);
		}

		

		public override string Title
		{
			get
			{
				return New.StringBuilder(GetString("AntiAliasing_AntiAliasing")).AddColonAndSpace().
					Add(CanvasMenu.WrapStringAsYellow(New.StringBuilder((ushort)option.ByteAmount).
					Add("x").ToString())).
					ToString();
			}
		}

		public override string RightPanelTitle
		{
			get
			{
				return New.StringBuilder(GetString("AntiAliasing_AntiAliasing")).AddColonAndSpace().
					Add(New.StringBuilder((ushort)option.ByteAmount).
					Add("x").ToString().WrapAsWhite()).
					ToString();
			}
		}

		public override string Description
		{
			get
			{
				return GetString("AntiAliasing_AntiAliasing_Description");
			}
		}

		public override string DefaultInfo
		{
			get
			{
				// The default is shown with the same x suffix as the current value.
				return New.StringBuilder((ushort)option._DefaultByteAmount).Add("x").ToString();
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
				return option.ByteAmount <= 0;
			}
		}

		public override bool DimConfirmButton_Secondary
		{
			get
			{
				return option.ByteAmount >= 8;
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
			// Decrease: 8 or more goes to 4, 4 to 2, 2 to 0; any other nonzero value is written
			// back unchanged.
			if (byteAmount > 0)
			{
				if (byteAmount >= 8)
					byteAmount = 4;
				else if (byteAmount == 4)
					byteAmount = 2;
				else if (byteAmount == 2)
					byteAmount = 0;

				option.SetByte(byteAmount, true);
			}
		}

		public override void ExecuteAction_Secondary()
		{
			byte byteAmount = option.ByteAmount;
			// Increase: 0 goes to 2, 2 to 4, 4 to 8; pressing twice from 2 gives 4 then 8, after
			// which the increase button is dimmed.
			if (byteAmount < 8)
			{
				if (byteAmount <= 0)
					byteAmount = 2;
				else if (byteAmount == 2)
					byteAmount = 4;
				else if (byteAmount == 4)
					byteAmount = 8;

				option.SetByte(byteAmount, true);
			}
		}
	}
}
