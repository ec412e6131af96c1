/*
 * Byte eye-blink phases; an unset field reads as Open, value 0.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum EyeBlinkMode : byte
	{
		Open,
		Closing,
		Opening,
	}
}
