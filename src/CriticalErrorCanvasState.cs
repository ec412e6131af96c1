/*
 * Error canvas phases in a byte: Null 0, Showing 1, FadingOut 2.
 */
namespace Tallowmere2
{
	public enum CriticalErrorCanvasState : byte
	{
		Null,
		Showing,
		FadingOut,
	}
}
