/*
 * Names temporary items as ushort values; Null, being zero, is the default.
 */
namespace Tallowmere2
{
	public enum TemporaryItemID : ushort
	{
		Null,
		Key,
		Kitten,
		Key_White,
	}
}
