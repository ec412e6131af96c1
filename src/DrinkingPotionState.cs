/*
 * Potion drinking phases in a byte, Null 0 through Disposing 7.
 */
namespace Tallowmere2
{
	public enum DrinkingPotionState : byte
	{
		Null,
		Holding,
		PauseAfterHolding,
		Raising,
		PauseAfterRaising,
		Lowering,
		PauseAfterLowering,
		Disposing,
	}
}
