/*
 * Ushort gib identifiers grouped into numbered blocks, mostly steps of ten or five, one block per
 * creature, treasure or object. Members without a literal take the previous value plus one, so
 * each block can grow into its unused numbers without touching other blocks.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum GibID : ushort
	{
		Null,

		RedMage_Head = 1,
		RedMage_TorsoMid = 2,
		RedMage_TorsoBottom = 3,

		Goatlord_Head = 10,
		/// <summary>
		/// Follows Goatlord_Head at 10, so this is 11 and Goatlord_TorsoBottom is 12.
		/// </summary>
		Goatlord_TorsoMid,
		Goatlord_TorsoBottom,

		Treasure_GoldCoin = 20,
		/// <summary>
		/// Implicit values continue from Treasure_GoldCoin: this is 21, Treasure_RedDiamond 22.
		/// </summary>
		Treasure_BlueGem,
		Treasure_RedDiamond,
		
		Soul = 30,

		Key_Yellow = 40,
		Key_White = 41,

		Catbeast_Head = 50,
		/// <summary>
		/// Implicit after Catbeast_Head at 50: this is 51, then 52.
		/// </summary>
		Catbeast_TorsoTop,
		Catbeast_TorsoBottom,

		ArrowBlade = 60,
		/// <summary>
		/// Follows ArrowBlade at 60, so it is 61 and ArrowBlade_Poison is 62.
		/// </summary>
		ArrowBlade_Arcane,
		ArrowBlade_Poison,

		SmallHeart = 70,

		Canister = 80,
		GlassShard_01 = 90,
		DoorGib01 = 100,
		DoorGib02 = 101,
		DoorGib03 = 102,
		DoorGib04 = 103,
		DoorGib05 = 104,
		DoorGib06 = 105,

		Bandit_Head = 110,
		Bandit_TorsoTop = 111,
		Bandit_TorsoBottom = 112,

		BushidoGirl_Head = 115,
		BushidoGirl_TorsoTop = 116,
		BushidoGirl_TorsoBottom = 117,

		Outlander_Head = 120,
		Outlander_TorsoTop = 121,
		Outlander_TorsoBottom = 122,

		Bloat_Head = 125,
		Bloat_TopRight = 126,
		Bloat_BottomRight = 127,
		Bloat_BottomLeft = 128,
		Bloat_TopLeft = 129,

		Zaerie_Head = 130,
		Zaerie_Body = 131,

		GoldenZaerie_Head = 135,
		GoldenZaerie_Body = 136,

		SkullToken = 140,


		
		FlailKnight_Head = 150,
		FlailKnight_TorsoTop = 151,
		FlailKnight_TorsoBottom = 152,

		CrescentWarrior_Head = 155,
		CrescentWarrior_TorsoTop = 156,
		CrescentWarrior_TorsoBottom = 157,

		Leaper_Head = 160,
		Leaper_TorsoTop = 161,
		Leaper_TorsoBottom = 162,

		FireMage2_Head = 165,
		FireMage2_TorsoTop = 166,
		FireMage2_Foot1 = 167,
		FireMage2_Foot2 = 168,

		Ghoul_Head = 170,
		Ghoul_TorsoTop = 171,
		Ghoul_TorsoBottom = 172,

		PixelKitten_Head = 180,
		PixelKitten_Chest = 181,
		PixelKitten_Butt = 182,


		
		FlailBall = 190,
		FlailChainLink = 191,

		Hydra_Head_Blue = 200,

		FloorGib18 = 205,



		/// <summary>
		/// 1000 is above the byte maximum of 255, which the ushort backing type allows.
		/// </summary>
		EliteOrb_AttackPower = 1000,
	}
}
