/*
 * Vertical sync option kept in local settings. It is available only where the platform supports
 * changing vsync, and it is on by default when the platform's default state is On. Each change
 * sets vsync On or Off from the enabled state.
 */
namespace Tallowmere2
{
	public class Option_VerticalSync : Option
	{
		protected override bool DefaultEnabledState => ( platform.defaultVerticalSyncID == VerticalSyncState.On );
		public override bool WorksOnCurrentPlatform => platform.supportsChangingVSync;
		public override string LocalSettingsKey => "VerticalSync";
		public override bool UsesOptionsFile => false;

		protected override void _OnChanged() => VerticalSync.SetState( IsEnabled ? VerticalSyncState.On : VerticalSyncState.Off );
	}
}
