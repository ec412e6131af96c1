/*
 * Three-way use flag, where NotYetSet, being zero, marks the unset default.
 */
namespace Tallowmere2
{
	public enum UsageState : byte
	{
		NotYetSet,
		Use,
		DontUse,
	}
}
