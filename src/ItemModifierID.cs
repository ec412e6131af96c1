/*
 * Ushort item modifier identifiers, each given an explicit value in sparse blocks, so reordering
 * lines changes no number.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum ItemModifierID : ushort
	{
		Null,

		AllResist = 1000,
		ArcaneResist = 1001,
		BouncyProjectiles = 2000,
		
		/// <summary>
		/// Crit and chest values fill the 3000 block, up to 3002.
		/// </summary>
		ExtraCritChance = 3000,
		ExtraCritDamage = 3001,
		ChestFind = 3002,

        ExtraDeathstrikeChance = 4000,
		ExtraDamage = 4001,

		ExtraDodgeChance = 4002, // Deprecated in 1.6.1's pipeline rework.

		FireResist = 6000,

        ExtraGoldFind = 7000,

		ExtraHealthRegenPerTick = 8000,
		ExtraMaxHealth = 8001,
		HealthOnKill = 8002,

		HeartFind = 8003,
		HeartHealing = 8004,

		Knockback = 11000,

		/// <summary>
		/// The 12000 block holds luck, lightning resist and lifesteal values.
		/// </summary>
		ExtraLuck = 12000,
		LightningResist = 12001,
		LifestealChance = 12002,
		LifestealAmount = 12003,

		ExtraMovementSpeed = 13000,
		Multishot = 13001,
		Magnetism = 13002,

		ModifyProjectileSize = 16000,
		
        PhysicalResist = 16001,

		PoisonResist = 16002,
		PoisonImmunity = 16003,

		/// <summary>
		/// Stun values share the 19000 block: 19000 and 19001.
		/// </summary>
		StunOnHit = 19000,
		StunImmunity = 19001,
	}
}
