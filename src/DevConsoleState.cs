/*
 * Console visibility phases; Hidden is 0 and the default.
 */
namespace Tallowmere2
{
	public enum DevConsoleState : byte
	{
		Hidden,
		FadingIn,
		Showing,
		FadingOut,
	}
}
