/*
 * Cutscene phases in a byte, Null 0 through RevealingBeforeEnding 5.
 */
namespace Tallowmere2
{
	public enum CutsceneState : byte
	{
		Null,
		RevealingBlackBars,
		PlayingScriptedSequence,
		Ending,
		BlackPause,
		RevealingBeforeEnding,
	}
}
