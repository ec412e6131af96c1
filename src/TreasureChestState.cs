/*
 * Treasure chest states in declaration order, with Null at zero as default.
 */
namespace Tallowmere2
{
	public enum TreasureChestState : byte
	{
		Null,
		Closed,
		Shaking,
		DelayBeforeOpening,
		LidGoingUp,
		Open,
		Closing,
		ClosedAndEmpty,
	}
}
