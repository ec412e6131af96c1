/*
 * Off-by-default toggle whose debug panel string is the graphics device name.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_ShowGPUName : Option
{
	protected override bool DefaultEnabledState => false;
	public override string DebugPanelString => SystemInfo.graphicsDeviceName;
}
}
