/*
 * Ushort gem identifiers; Null is 0, MeleeTeleportation 1, Cleave 9.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum GemID : ushort
	{
		Null,

		MeleeTeleportation,
		Stealth, 
		Poison, 
		HealthRegen, 
		Knockback, 
		Fire, 
		Cold, 
		Stunning,
		Cleave,
	}
}
