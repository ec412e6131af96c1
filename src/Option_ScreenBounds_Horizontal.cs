/*
 * Horizontal screen bounds byte, defaulting to the device screen's value and kept in local
 * settings; a change tells the screen-bounds canvas to update.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_ScreenBounds_Horizontal : Option
{
	protected override byte DefaultByteAmount => device.screen.DefaultBounds_Horizontal;

	public override string LocalSettingsKey => "ScreenBounds_Horizontal";

	public override bool UsesOptionsFile => false;

	protected override void _OnChanged()
	{
		game.canvas_screenBounds.OnBoundsChanged();
	}
}
}
