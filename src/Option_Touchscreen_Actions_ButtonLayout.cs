/*
 * Touchscreen option with no behaviour beyond TouchscreenOption's, so it reports itself as
 * unavailable here.
 */
namespace Tallowmere2
{
	public class Option_Touchscreen_Actions_ButtonLayout : TouchscreenOption
	{

	}
}
