/*
 * Byte months with Null at 0, so January is 1, December 12.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum Month : byte
	{
		Null,
		January,
		February,
		March,
		April,
		May,
		June,
		July,
		August,
		September,
		October,
		November,
		December,
	}
}
