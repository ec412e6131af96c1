/*
 * Byte neck rotation modes; an unset field reads as Flinching.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum NeckRotationMode : byte
	{
		Flinching,
		BloatChirping,
		ReturningToNormalPostStun,
	}
}
