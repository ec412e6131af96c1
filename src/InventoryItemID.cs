/*
 * Ushort inventory item identifiers in thousand-wide blocks by item category, with shields in the
 * low numbers. Every value beyond Null is explicit, so reordering lines keeps numbers unchanged.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum InventoryItemID : ushort
	{
		Null,

		// Shields.
		Shield_Golden = 1,
		Shield_Serpent = 2,

		/// <summary>
		/// Weapons occupy 1000 to 1014; the next free weapon value is 1015.
		/// </summary>
		Weapon_Axe = 1000,
		Weapon_Bow = 1001,
		Weapon_Canister = 1002,
		Weapon_ElementalBall = 1003,
		Weapon_Flail = 1004,
		Weapon_Katana = 1005,
		Weapon_LightningOrb = 1006,
		Weapon_StunBomb = 1007,
		Weapon_Scythe = 1008,
		Weapon_Grenade = 1009,
		Weapon_ElementalStaff = 1010,
		Weapon_Boomerang = 1011,
		Weapon_Empty = 1012,
		Weapon_Buzzsaw = 1013,
		Weapon_TallowmereWand = 1014,
		
		/// <summary>
		/// Simple items run from 2000 to 2007.
		/// </summary>
		SimpleItem_WeaponFragment = 2000,
		SimpleItem_RuneShard = 2001,
		SimpleItem_MysteriousVial = 2002,
		SimpleItem_WitheredBone = 2003, // DEPRECATED
		SimpleItem_SkullToken = 2004,
		SimpleItem_HealthPotion = 2005,
		SimpleItem_ManaPotion = 2006,
		SimpleItem_Potion = 2007,

		/// <summary>
		/// Runes occupy 3000 to 3004.
		/// </summary>
		Rune_RuneOfCloaking = 3000,
		Rune_FlashOfLight = 3001,
		Rune_BerserkerSkull = 3002,
		Rune_GiantToe = 3003,
		Rune_Thorns = 3004,

		/// <summary>
		/// Potions occupy 4000 to 4004.
		/// </summary>
		Potion_HealthPotion_Small_DEPRECATED = 4000,
		Potion_HealthPotion_Medium_DEPRECATED = 4001,
		Potion_HealthPotion_Large_DEPRECATED = 4002,
		Potion_Haste_DEPRECATED = 4003,
		Potion_DoubleDamage_DEPRECATED = 4004,

		Vessel = 5000,

		Key = 6000,
	}
}
