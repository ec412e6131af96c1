/*
 * Status label phases, Null at 0, then three stages numbered 1 to 3.
 */
namespace Tallowmere2
{
	public enum CreatureStatusLabelState : byte
	{
		Null,
		DoingIntroAnimation,
		ShowingIdle,
		FadingOut,
	}
}
