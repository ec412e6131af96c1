/*
 * Option that reports itself as available on the current platform.
 */
namespace Tallowmere2
{
	public class Option_VibrateController : Option
	{
		public override bool WorksOnCurrentPlatform => true;
	}
}
