/*
 * One AI override in a byte; Null at 0 means no override.
 */
namespace Tallowmere2
{
	public enum CreatureAIOverride : byte
	{
		Null,
		StayStillUntilEnemyIsSeen,
	}
}
