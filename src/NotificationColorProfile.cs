/*
 * A serializable set of four colors: title text, top and bottom title background, and bottom glow.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public struct NotificationColorProfile
	{
		public Color textTitleColor;

		public Color titleBackgroundColor_top;
		public Color titleBackgroundColor_bottom;

		public Color bottomGlowColor;
	}
}
