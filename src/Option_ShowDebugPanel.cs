/*
 * IsEnabled always returns false here, so every change deactivates the debug panel's canvas and
 * disables the panel.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_ShowDebugPanel : Option
{
	protected override bool DefaultEnabledState => false;
	public override bool IsEnabled => false;
	protected override void _OnChanged()
	{
		bool isActive = IsEnabled;
		DebugPanel p = game.debugPanel;
		p.canvas.SetActiveAsNeeded(isActive);
		p.enabled = isActive;
	}
}
}
