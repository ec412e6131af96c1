/*
 * Three creature list choices; Auto is 0 and so is the default value.
 */
namespace Tallowmere2
{
	public enum CreatureList : byte
	{
		Auto,
		OnScreen,
		InRoom,
	}
}
