/*
 * Touchscreen option that only adds an Inspector-assigned array of movement icon styles.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Option_Touchscreen_Movement_IconStyle : TouchscreenOption
	{
		[Header( "Option_Touchscreen_Movement_IconStyle" )]
		public TouchscreenMovementIconStyle[] iconStyles;
	}
}
