/*
 * Two revive actions in a byte; Starting is 0 and the default.
 */
namespace Tallowmere2
{
	public enum CreatureReviveAction : byte
	{
		Starting,
		StoppingPrematurely,
	}
}
