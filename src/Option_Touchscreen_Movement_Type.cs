/*
 * Touchscreen movement type held as a byte, where 0 is the dynamic slider and 1 is static buttons,
 * the default. Any value other than 0 selects the static mini title. It reports itself as
 * unavailable on this platform.
 */
namespace Tallowmere2
{
	public class Option_Touchscreen_Movement_Type : TouchscreenOption
	{
		public override bool WorksOnCurrentPlatform => false;
		protected override byte DefaultByteAmount => 1;
		public bool IsDynamicSlider => ( ByteAmount == 0 );
		public bool IsStaticButtons => ( ByteAmount == 1 );
		public string MiniTitle => GetString( IsDynamicSlider ? "Touchscreen_Dynamic" : "Touchscreen_Static" );
	}
}
