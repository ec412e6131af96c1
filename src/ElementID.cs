/*
 * Byte-backed element kinds; Null takes 0 and Arcane starts at 1.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum ElementID : byte
	{
		Null,

		Arcane,
		Cold,
		Dark,
		Fire,
		Holy,
		Lightning,
		Physical,
		Poison,
		Necrotic,
		Rune,
	}
}
