/*
 * Byte hunter-mark phases; only Shrinking is named beyond Null.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum HunterMarkState : byte
	{
		Null,

		Shrinking,
	}
}
