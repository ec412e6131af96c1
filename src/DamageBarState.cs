/*
 * Damage bar phases: Null 0, Waiting 1, Shrinking 2.
 */
namespace Tallowmere2
{
	public enum DamageBarState : byte
	{
		Null,
		Waiting,
		Shrinking,
	}
}
