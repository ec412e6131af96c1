/*
 * Ushort kitten styles; Default is 0, Multishot is 9.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum KittenStyle : ushort
	{
		Default,

		Wisp,
		Corrupted,
		LovelyHairball,

		Electric,
		Speedy,

		MasterBeam,
		Leafy,

		StormCloud,
		Multishot,
	}
}
