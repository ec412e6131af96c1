/*
 * Byte item type categories; Null is 0, and INTERNAL_RUNE is 7.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum InventoryItemType : byte
	{
		Null,

		Weapon,
		Shield,
		Enchantment, // Old; replaced with RunestoneGemStructs.
		Consumable,
		SimpleItem,

		INTERNAL_POTION,
		INTERNAL_RUNE,
	}
}
