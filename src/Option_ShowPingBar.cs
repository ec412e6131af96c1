/*
 * Boolean option, on by default; any change tells the system info panel to toggle its segments.
 */
namespace Tallowmere2
{
	public class Option_ShowPingBar : Option
	{
		protected override bool DefaultEnabledState => true;

		protected override void _OnChanged() => game.systemInfoPanel.ToggleSegments();
	}
}
