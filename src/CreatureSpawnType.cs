/*
 * Two spawn kinds in a byte; Regular is 0 and the default.
 */
namespace Tallowmere2
{
	public enum CreatureSpawnType : byte
	{
		Regular,
		Extra,
	}
}
