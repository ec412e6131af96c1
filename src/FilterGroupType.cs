/*
 * Byte filter group kinds for leaderboards and achievements, Null at 0.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum FilterGroupType : byte
	{
		Null,

		Leaderboards,
		Achievements,
	}
}
