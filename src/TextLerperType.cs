/*
 * Byte-sized text lerper identifiers; the only member declared has value zero.
 */
namespace Tallowmere2
{
	public enum TextLerperType : byte
	{
			CanvasMenu_YourGoldContainer,
	}
}
