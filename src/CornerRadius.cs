/*
 * Three corner sizes stored in one byte, with Null at 0 as the default.
 */
namespace Tallowmere2
{
	public enum CornerRadius : byte
	{
		Null,
		Small,
		Medium,
		Large,
	}
}
