/*
 * Ushort enchantment identifiers; only Null, value 0, is declared here.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum EnchantmentID : ushort
	{
		Null,
	}
}
