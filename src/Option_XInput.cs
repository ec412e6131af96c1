/*
 * XInput option, on by default and kept in local settings, available where the current platform
 * supports XInput. Each change writes the enabled state into both InControl XInput flags, but the
 * change needs a restart to apply fully.
 */
using InControl;

namespace Tallowmere2
{
	public class Option_XInput : Option
	{
		protected override bool DefaultEnabledState => true;
		public override string LocalSettingsKey => "XInput";
		public override bool WorksOnCurrentPlatform => App.Global.currentPlatform.SupportsXInput;
		public override bool UsesOptionsFile => false;
		public override bool RequiresRestartToFullyApply => true;

		protected override void _OnChanged()
		{
			bool xInput = IsEnabled;
			InControlManager IC = game.inControlManager;
			IC.enableXInput = xInput;
			IC.nativeInputEnableXInput = xInput;
		}
	}
}
