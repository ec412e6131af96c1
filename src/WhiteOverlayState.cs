/*
 * White overlay states: waiting, becoming visible or hidden; Null is zero.
 */
namespace Tallowmere2
{
	public enum WhiteOverlayState : byte
	{
		Null,
		Waiting,
		BecomingVisible,
		BecomingHidden,
	}
}
