/*
 * Picks the per-frame loop, Update or FixedUpdate; Null is zero.
 */
namespace Tallowmere2
{
	public enum UpdateType : byte
	{
		Null,
		Update,
		FixedUpdate,
	}
}
