/*
 * Three decal kinds; Generic is 0 and the default.
 */
namespace Tallowmere2
{
	public enum DecalType : byte
	{
		Generic,
		Blood,
		ScorchMark,
	}
}
