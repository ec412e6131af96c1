/*
 * Byte item tier identifiers: Null, then Stars through Moons.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum ItemTierID : byte
	{
		Null,

		Stars,
		Skulls,
		Diamonds,
		Crowns,
		Moons,
	}
}
