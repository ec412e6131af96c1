/*
 * Byte healing kinds; the default 0 reads as Default.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum HealingType : byte
	{
		Default,
		CreatureRevival,
	}
}
