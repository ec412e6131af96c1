/*
 * Particle density setting with three levels, 0, 1 and 2, shown as None, Low and High. Decrease
 * and increase buttons move one level at a time, are dimmed at 0 and 2, and save each change
 * through SetByte with true.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public class Action_SetParticleDensity : Action
	{
		public Action_SetParticleDensity()
		{
		}



		Option_ParticleDensity option
		{
			get
			{
				return game.option_particleDensity;
			}
		}

		

		public override string Title
		{
			get
			{
				return New.StringBuilder(option.Title).AddColonAndSpace().
					Add(CanvasMenu.WrapStringAsYellow(GetByteAsWord(option.ByteAmount))).
					ToString();
			}
		}

		/// <summary>
		/// Maps a level to its localized word; any value above 2 gives a placeholder string
		/// instead.
		/// </summary>
		string GetByteAsWord(byte theByte)
		{
			if (theByte == 0)
				return GetString("COMMON_None");
			else if (theByte == 1)
				return GetString("COMMON_Low");
			else if (theByte == 2)
				return GetString("COMMON_High");
			else
				return "<ParticleDensity.Amount>";
		}

		public override string RightPanelTitle
		{
			get
			{
				return New.StringBuilder(option.Title).AddColonAndSpace().
					Add(GetByteAsWord(option.ByteAmount).WrapAsWhite()).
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
				// The default is worded the same way as the current level.
				return GetByteAsWord(option._DefaultByteAmount);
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
				return option.ByteAmount >= 2;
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
			// Decrease steps down by one only above 0, so from High it goes to Low, then None.
			if (byteAmount > 0)
			{
				byteAmount--;
				option.SetByte(byteAmount, true);
			}
		}

		public override void ExecuteAction_Secondary()
		{
			byte byteAmount = option.ByteAmount;
			// Increase steps up by one only below 2, matching the dimmed state of the increase
			// button.
			if (byteAmount < 2)
			{
				byteAmount++;
				option.SetByte(byteAmount, true);
			}
		}
	}
}
