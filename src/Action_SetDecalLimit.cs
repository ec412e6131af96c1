/*
 * Decal limit setting with decrease and increase buttons that move the value one step along the
 * option's Limits array, whose last entry is the maximum. Titles show the current integer amount,
 * and each change goes through SetInt with true.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_SetDecalLimit : Action
	{
		Option_DecalLimit option
		{
			get
			{
				return game.option_decalLimit;
			}
		}



		public override string Title
		{
			get
			{
				return New.StringBuilder(option.Title).AddColonAndSpace().
					Add(CanvasMenu.WrapStringAsYellow(option.intAmount.ToString())).
					ToString();
			}
		}

		public override string RightPanelTitle
		{
			get
			{
				return New.StringBuilder(option.Title).AddColonAndSpace().
					Add(option.intAmount.ToString().WrapAsWhite()).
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
				return option._DefaultIntAmount.ToString();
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
				return option.intAmount <= 0;
			}
		}

		public override bool DimConfirmButton_Secondary
		{
			get
			{
				return option.intAmount >= MaxLimit;
			}
		}

		private int MaxLimit
		{
			get
			{
				// The last element of Limits is taken as the upper bound, so Limits is kept in
				// ascending order.
				int[] limits = option.Limits;
				return limits[limits.Length - 1];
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
			int intAmount = option.intAmount;
			// Decrease takes the entry before the current value's index; with Limits of, say, 0,
			// 20 and 40 and a value of 40, index 2 gives 20.
			if (intAmount > 0)
			{
				int[] limits = option.Limits;
				int prevIndex = Array.IndexOf(limits, intAmount) - 1;
				int prevValue = limits[prevIndex];

				option.SetInt(prevValue, true);
			}
		}

		public override void ExecuteAction_Secondary()
		{
			int intAmount = option.intAmount;
			// Increase takes the entry after the current value; from 20 in that example it moves
			// to 40, after which the increase button is dimmed.
			if (intAmount < MaxLimit)
			{
				int[] limits = option.Limits;
				int nextIndex = Array.IndexOf(limits, intAmount) + 1;
				int nextValue = limits[nextIndex];//If nextIndex is out of bounds we will not have gotten to this action

				option.SetInt(nextValue, true);
			}
		}
	}
}
