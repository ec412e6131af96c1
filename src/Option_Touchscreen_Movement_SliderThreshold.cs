/*
 * Touchscreen option whose byte amount defaults to 1 instead of the base default.
 */
namespace Tallowmere2
{
	public class Option_Touchscreen_Movement_SliderThreshold : TouchscreenOption
	{
		protected override byte DefaultByteAmount => 1;
	}
}
