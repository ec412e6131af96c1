/*
 * Google Play platform inheriting everything from Platform_CloudOnce without additions.
 */
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{
	public class Platform_GooglePlay : Platform_CloudOnce
	{
	}
}
