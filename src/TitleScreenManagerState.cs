/*
 * Names title screen stages in declaration order, so later stages take larger byte values from
 * Null at zero.
 */
namespace Tallowmere2
{
	public enum TitleScreenManagerState : byte
	{
		Null,
		DelayBeforeShowing,
		ShowingDeveloperPresents,
		FadingOutDeveloperPresents,
		PauseBeforeShowingLetters,
		RevealingLetters,
		PauseAfterRevealingLetters,
		RevealingEars,
		PauseAfterEars,
		EnlargingWhiteCircle,
		RemovingWhiteOverlay,
		Showing_Done,
	}
}
