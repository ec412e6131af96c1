/*
 * Touchscreen opacity option carrying Inspector-assigned canvas groups. Its default byte depends
 * on the option ID: 40 for action icon opacity, 100 for action background opacity and 40 for any
 * other ID.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Option_Touchscreen_Opacity : TouchscreenOption
	{
		[Header( "Option_Touchscreen_Opacity" )]
		public CanvasGroup[] canvasGroupsToAdjust;
		protected override byte DefaultByteAmount
		{
			get
			{
				if ( id == OptionID.Touchscreen_Actions_IconOpacity )
					return 40;

				if ( id == OptionID.Touchscreen_Actions_BackgroundOpacity )
					return 100;

				return 40;
			}
		}
	}
}
