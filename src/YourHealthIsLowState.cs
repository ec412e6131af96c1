/*
 * Byte-sized low-health warning states, with Null at zero as default.
 */
namespace Tallowmere2
{
	public enum YourHealthIsLowState : byte
	{
		Null,
		Shrinking,
		Waiting,
	}
}
