/*
 * Decals as explicit 16-bit values: numbered variant series for blood and stun-bomb splats and
 * puddles, then single marks, a quill and hydra-lair pieces from 100 up.
 */
namespace Tallowmere2
{
	public enum DecalID : ushort
	{
		Null = 0,
	
		
		
		/// <summary>
		/// BloodSplat_n is n + 1, so the sixteen variants fill 1 to 16, for example BloodSplat_15 =
		/// 16.
		/// </summary>
		BloodSplat_0 = 1,
		BloodSplat_1 = 2,
		BloodSplat_2 = 3,
		BloodSplat_3 = 4,
		
		BloodSplat_4 = 5,
		BloodSplat_5 = 6,
		BloodSplat_6 = 7,
		BloodSplat_7 = 8,
		
		BloodSplat_8 = 9,
		BloodSplat_9 = 10,
		BloodSplat_10 = 11,
		BloodSplat_11 = 12,
		
		BloodSplat_12 = 13,
		BloodSplat_13 = 14,
		BloodSplat_14 = 15,
		BloodSplat_15 = 16,
		
		
		
		ScorchMark = 20,
		ArrowBlade = 30,
		ArrowBlade_Arcane = 31,
		ArrowBlade_Poison = 32,
		
		/// <summary>
		/// StunBombSplat_n is 40 + n, so its sixteen variants fill 40 to 55, for example
		/// StunBombSplat_10 = 50.
		/// </summary>
		StunBombSplat_0 = 40,
		StunBombSplat_1 = 41,
		StunBombSplat_2 = 42,
		StunBombSplat_3 = 43,
		
		StunBombSplat_4 = 44,
		StunBombSplat_5 = 45,
		StunBombSplat_6 = 46,
		StunBombSplat_7 = 47,
		
		StunBombSplat_8 = 48,
		StunBombSplat_9 = 49,
		StunBombSplat_10 = 50,
		StunBombSplat_11 = 51,
		
		StunBombSplat_12 = 52,
		StunBombSplat_13 = 53,
		StunBombSplat_14 = 54,
		StunBombSplat_15 = 55,
		
		
		
		/// <summary>
		/// BloodPuddle_n is 60 + n, with fifteen variants from 60 to 74, one fewer than the splat
		/// series.
		/// </summary>
		BloodPuddle_0 = 60,
		BloodPuddle_1 = 61,
		BloodPuddle_2 = 62,
		BloodPuddle_3 = 63,
		BloodPuddle_4 = 64,
		BloodPuddle_5 = 65,
		BloodPuddle_6 = 66,
		BloodPuddle_7 = 67,
		BloodPuddle_8 = 68,
		BloodPuddle_9 = 69,
		BloodPuddle_10 = 70,
		BloodPuddle_11 = 71,
		BloodPuddle_12 = 72,
		BloodPuddle_13 = 73,
		BloodPuddle_14 = 74,
		
		
		
		/// <summary>
		/// StunBombPuddle_n is 80 + n, with fifteen variants from 80 to 94.
		/// </summary>
		StunBombPuddle_0 = 80,
		StunBombPuddle_1 = 81,
		StunBombPuddle_2 = 82,
		StunBombPuddle_3 = 83,
		StunBombPuddle_4 = 84,
		StunBombPuddle_5 = 85,
		StunBombPuddle_6 = 86,
		StunBombPuddle_7 = 87,
		StunBombPuddle_8 = 88,
		StunBombPuddle_9 = 89,
		StunBombPuddle_10 = 90,
		StunBombPuddle_11 = 91,
		StunBombPuddle_12 = 92,
		StunBombPuddle_13 = 93,
		StunBombPuddle_14 = 94,
		
		
		
		/// <summary>
		/// This member at 100 is separate from ScorchMark at 20; the two are distinct values.
		/// </summary>
		ScorchMark_Always = 100,
		
		HydraLairWallGrate = 101,
		HydraLairCandle_01 = 102,
		HydraLairCandle_02 = 103,
		HydraLairCandle_03 = 104,
		HydraLairCandle_04 = 105,
		HydraLairCandle_05 = 106,
		HydraLairCandle_06 = 107,
		
		PorcupineQuill = 110,

		HydraLair_BlueStuff7_1 = 111,
		HydraLair_SnowClump_1 = 112,
		HydraLair_SnowClump_2 = 113,
		HydraLair_SnowClump_3 = 114,
		HydraLair_SnowClump_4 = 115,
		HydraLair_SnowClump_5 = 116,
		HydraLair_SnowClump_6 = 117,
	}
}
