/*
 * Names trap placements as bytes, with Null at zero as default.
 */
namespace Tallowmere2
{
	public enum TrapPositionID : byte
	{
		Null,
		Ceiling,
		EastBlock,
		Floor,
		WestBlock,
		/// <summary>
		/// Spinner trap positions follow the four block placements, taking values five through
		/// seventeen.
		/// </summary>
		SpinnerTrap_Top,
		SpinnerTrap_TopRight,
		SpinnerTrap_Right,
		SpinnerTrap_BottomRight,
		SpinnerTrap_Bottom,
		SpinnerTrap_BottomLeft,
		SpinnerTrap_Left,
		SpinnerTrap_TopLeft,
		SpinnerTrap_TopRightRight,
		SpinnerTrap_BottomRightRight,
		SpinnerTrap_BottomLeftLeft,
		SpinnerTrap_TopLeftLeft,
		SpinnerTrap_Center,
	}
}
