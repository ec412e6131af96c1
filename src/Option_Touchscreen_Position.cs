/*
 * Touchscreen position option with an Inspector-set position type. It is shown as a slider and
 * stored in local settings rather than the options file, and its default byte is chosen by option
 * ID.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Option_Touchscreen_Position : TouchscreenOption
	{
		[Header( "TouchscreenOption - Position" )]
		public TouchscreenPositionType positionType;

		public override bool UsesOptionsFile => false;
		public override bool UsesSlider => true;
		protected override byte DefaultByteAmount
		{
			get
			{
				// The movement arrows default to 30 on X and 40 on Y, while both action button
				// axes and any other ID default to 50.
				switch ( id )
				{
					case OptionID.Touchscreen_PositionX_MovementArrows:
						return 30;

					case OptionID.Touchscreen_PositionY_MovementArrows:
						return 40;

					case OptionID.Touchscreen_PositionX_ActionButtons:
						return 50;

					case OptionID.Touchscreen_PositionY_ActionButtons:
						return 50;

					default: return 50;
				}
			}
		}
	}
}
