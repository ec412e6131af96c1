/*
 * On-by-default option stored in local settings rather than the options file; each change switches
 * the room's soot emitter to match.
 */
namespace Tallowmere2
{
	public class Option_ShowSootParticles : Option
	{
		protected override bool DefaultEnabledState => true;
		public override string LocalSettingsKey => "SootParticles";
		public override bool UsesOptionsFile => false;

		protected override void _OnChanged() => game.dungeonRoom.sootEmitter.enabled = IsEnabled;
	}
}
