/*
 * Off-by-default toggle offered only where a battery level of 0 or more is reported; a change
 * refreshes the system info segments.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_ShowBattery : Option
{
	protected override bool DefaultEnabledState => false;

	public override bool WorksOnCurrentPlatform => SystemInfo.batteryLevel >= 0.0f;

	protected override void _OnChanged()
	{
		game.systemInfoPanel.ToggleSegments();
	}
}
}
