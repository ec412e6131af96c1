/*
 * Touchscreen option that only adds a default Vector2 position set in the Inspector.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Option_Touchscreen_ButtonPosition : TouchscreenOption
	{
		[Header( "Touchscreen_ButtonPosition" )]
		public Vector2 defaultVector2;
	}
}
