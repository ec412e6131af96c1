/*
 * Touchscreen size option, shown as a slider, that carries Inspector-assigned rect transforms to
 * resize.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Option_Touchscreen_Size : TouchscreenOption
	{
		[Header( "TouchscreenOption - Size" )]
		public RectTransform[] rectTransformsToManipulate;

		public override bool UsesSlider => true;
		protected override byte DefaultByteAmount
		{
			get
			{
				// The movement and action icon sizes default to 100 and the movement arrow gap to
				// 50. Any other ID defaults to 0.
				if ( id == OptionID.Touchscreen_Movement_IconSize )
					return 100;

				if ( id == OptionID.Touchscreen_Movement_ArrowGap )
					return 50;

				if ( id == OptionID.Touchscreen_Actions_IconSize )
					return 100;

				return 0;
			}
		}
	}
}
