/*
 * Byte gib struct kinds; an unset field reads as Generic.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum GibStructType : byte
	{
		Generic,
		EliteHead,
	}
}
