/*
 * Describes the device screen's style and corner radius, and reads refresh rate and aspect ratio
 * from Unity's Screen API.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DeviceScreen : TallowBehaviour
	{
		[Header( "Device Screen" )]
		public ScreenStyle style;
		public CornerRadius cornerRadius;

		public static int HighestPossibleRefreshRate
		{
			get
			{
				// Starting from the current rate means the result is never below it, even when
				// Screen.resolutions is empty.
				var maxRefreshRate = Screen.currentResolution.refreshRate;

				foreach ( Resolution resolution in Screen.resolutions )
				{
					var refreshRate = resolution.refreshRate;

					if ( refreshRate > maxRefreshRate )
					{
						maxRefreshRate = refreshRate;
					}
				}

				return maxRefreshRate;
			}
		}

		public bool HasNotch
		{
			get
			{
				return style == ScreenStyle.Notched;
			}
		}

		public byte DefaultBounds_Horizontal
		{
			get
			{
				// Notched screens get 97 and all other styles get 100.
				if ( style == ScreenStyle.Notched )
				{
					return 97;
				}

				return 100;
			}
		}

		public static bool RatioIsFourThree
		{
			get
			{
				// A height-to-width ratio of 0.7 or more counts. 1024 by 768 gives 0.75 and
				// passes, 1920 by 1080 gives 0.5625 and fails, and any portrait screen (ratio
				// above 1) also passes.
				return ( (float)Screen.height / (float)Screen.width ) >= 0.7f;
			}
		}
	}

	/// <summary>
	/// Pairs a corner radius with a screen style.
	/// </summary>
	public struct DeviceScreenProfile
	{
		public CornerRadius cornerRadius;
		public ScreenStyle screenStyle;

		public DeviceScreenProfile( CornerRadius newRadius, ScreenStyle newStyle )
		{
			cornerRadius = newRadius;
			screenStyle = newStyle;
		}
	}
}
