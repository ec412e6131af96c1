/*
 * Difficulty modes: Null 0, then Softcore, Stock and Hardcore as 1 to 3.
 */
namespace Tallowmere2
{
	public enum DifficultyModeID : byte
	{
		Null,
		Softcore,
		Stock,
		Hardcore,
	}
}
