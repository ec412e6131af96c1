/*
 * Target framerate option kept in local settings, defaulting to the platform's target framerate.
 * Its right-panel title is the localised name and a colon, then the current amount formatted and
 * wrapped as white. Each change passes intAmount to App.SetTargetFrameRate with a forced refresh.
 */
namespace Tallowmere2
{
	public class Option_TargetFramerate : Option
	{
		protected override int DefaultIntAmount => platform.defaultTargetFramerate;
		public override string LocalSettingsKey => "TargetFrameRate";
		public override bool UsesOptionsFile => false;
		public override string RightPanelTitle => New.StringBuilder(GetString( "Option_TargetFramerate")).AddColonAndSpace().Add(intAmount.ToTargetFrameRateAmountString().WrapAsWhite()).ToString();

		protected override void _OnChanged()
		{
			bool forceRefresh = true;

			App.SetTargetFrameRate( intAmount, forceRefresh );
		}
	}
}
