/*
 * Dialogue box phases in a byte, Null 0 through FadingOutCompletely 6.
 */
namespace Tallowmere2
{
	public enum DialogueBoxState : byte
	{
		Null,
		Revealing,
		ShowingSentence,
		WaitingForUserInput,
		IsDoneAndUserWantsToProceed,
		FadingOutSentence,
		FadingOutCompletely,
	}
}
