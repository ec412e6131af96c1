/*
 * Option that reports itself as unavailable on the current platform.
 */
namespace Tallowmere2
{
	public class Option_SignInAutomatically : Option
	{
		public override bool WorksOnCurrentPlatform => false;
	}
}
