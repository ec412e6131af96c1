/*
 * Apple TV platform that adds nothing; every behaviour comes from Platform.
 */
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{
	public class Platform_AppleTvOS : Platform
	{
	}
}
