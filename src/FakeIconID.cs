/*
 * Ushort icon identifiers numbered by declaration order from Null at 0. Element variants sit
 * beside base icons, such as Axe and Axe_Fire.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum FakeIconID : ushort
	{
		Null,
		Axe,
		BowAndArrow,
		LightningOrb,
		Fireball,
		Scythe,
		StunBomb,
		Katana,
		Flail,
		FlashOfLight,
		BerserkerSkull,
		GiantToe,
		HealthPotion_Small,
		Grenade,
		Flamestaff,
		Fireball_Poisonball,
		Fireball_ArcaneBall,
		Flamestaff_PoisonStaff,
		Flamestaff_ArcaneStaff,
		Shield_Golden,
		Shield_Serpent,
		Boomerang,
		BowAndArrow_Arcane,
		SkullToken,
		BowAndArrow_Poison,
		Boomerang_Poison,
		Axe_Arcane,
		Axe_Fire,
		Axe_Lightning,
		Axe_Poison,
		Grenade_Lightning,
		/// <summary>
		/// Last member, value 31; inserting any member above it shifts this value.
		/// </summary>
		Grenade_Poison,
	}
}
