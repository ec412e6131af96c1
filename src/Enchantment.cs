/*
 * Alterant subtype that adds only an enchantment ID, grouped under an Inspector header.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class Enchantment : Alterant {
		[Header("Enchantment")]
		public EnchantmentID enchantmentID;
	}
}
