/*
 * Vertical screen bounds byte, default 100, kept in local settings; a change tells the
 * screen-bounds canvas to update.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_ScreenBounds_Vertical : Option
{
	protected override byte DefaultByteAmount => 100;

	public override string LocalSettingsKey => "ScreenBounds_Vertical";

	public override bool UsesOptionsFile => false;

	protected override void _OnChanged()
	{
		game.canvas_screenBounds.OnBoundsChanged();
	}
}
}
