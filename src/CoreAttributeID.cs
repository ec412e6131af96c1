/*
 * Core attributes as one-byte values numbered by position from Null at 0, with no explicit values,
 * so inserting or moving a member shifts every number after it.
 */
namespace Tallowmere2
{
	public enum CoreAttributeID : byte
	{
		Null,
		
		MaxHealth,
		BaseDamage,
		GoldFind,
		CritChance,
		ExtraCritDamage,
		MovementSpeed,
		DeathstrikeChance,
		HealthRegen,
		Luck,
		LifestealAmount,
		Knockback,
		ChanceToStunOnHit,
		
		AllResist,
		PhysicalResist,
		FireResist,
		LightningResist,
		PoisonResist,
		ArcaneResist,
		ElementalResist,
		
		LifestealChance,
		DamageLimit,
		Magnetism,
		HealthOnKill,
		ShockOnHitChance,
		MerchantDiscount,
		MultishotChance,
		BuffDurationExtension,
		ChestFind,
		HeartFind,
		HeartHeal,
		ExtraAxeDamage,
		ExtraBowDamage,
		ExtraElementalBallDamage,
		ExtraFlailDamage,
		ExtraKatanaDamage,
		ExtraLightningOrbDamage,
		ExtraStunBombDamage,
		ExtraScytheDamage,
		ExtraGrenadeDamage,
		ExtraElementalStaffDamage,
		ExtraBoomerangDamage,
		ExtraPhysicalDamage,
		ExtraArcaneDamage,
		ExtraFireDamage,
		ExtraLightningDamage,
		ExtraPoisonDamage,
		ExtraMeleeDamage,
		ExtraRangedDamage,
		ExtraDamageAgainstElites,
		/// <summary>
		/// RacialTrait is 50 by position, the last of the 51 values.
		/// </summary>
		RacialTrait,
	}
}
