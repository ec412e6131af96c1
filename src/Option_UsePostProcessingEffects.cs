/*
 * On-by-default option stored in local settings; each change enables or disables the game's
 * post-processing volume to match.
 */
namespace Tallowmere2
{
	public class Option_UsePostProcessingEffects : Option
	{
		protected override bool DefaultEnabledState => true;
		public override string LocalSettingsKey => "PostProcessingEffects";
		public override bool UsesOptionsFile => false;

		protected override void _OnChanged() => game.postProcessVolume.enabled = IsEnabled;
	}
}
