/*
 * Debuffs as explicit 16-bit values grouped in blocks of 1000, with consecutive values inside a
 * block, for example Poisoned 16000 through PowerStar 16003.
 */
namespace Tallowmere2
{
	public enum DebuffID : ushort
	{
		Null = 0,
		
		ArcaneJuice_TempStunOnHit = 1000,
		
		ArmadilloSweat_TempDamageReduction = 1001,
		
		Berserk = 2000,
		
		ConcentratedClover_TempLuck = 3000,
		
		DoubleDamage = 4000,
		DistilledSparrow_TempMovementSpeed = 4001,
		DeathsBlend_TempDeathstrike = 4002,
		
		Healing = 8000,
		Haste = 8001,
		
		KingsMarrow_TempGoldFind = 11000,
		KangarooBroth_TempKnockback = 11001,
		
		MothersMilk_TempHealthRegen = 13000,
		
		OgresBlood_TempStunImmunity = 15000,
		
		/// <summary>
		/// Each block has room for up to 1000 members before reaching the next block's base; this
		/// one uses four.
		/// </summary>
		Poisoned = 16000,
		PoisonImmunity = 16001,
		PorcupineQuills = 16002,
		PowerStar = 16003,
		
		Stunned = 19000,
		
		VampireTears_TempLifeLeech = 22000,
		ViperVenom_TempPoisonOnHit = 22001,
		
		WispHealing = 23000,
		WerewolfFoam_TempHealthOnKill = 23001,
		WizardsBlood_TempDoubleDamage = 23002,
	}
}
