/*
 * A single loading mode, Default, which is also the value 0.
 */
namespace Tallowmere2
{
	public enum DungeonRoomLoadingMode : byte
	{
		Default,
	}
}
