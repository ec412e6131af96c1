/*
 * Byte kitten shelf states; an unset field reads as Normal.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum KittenShelfState : byte
	{
		Normal,
		Hidden,
		Styled, // Kitten 4.
		Ghost,
	}
}
