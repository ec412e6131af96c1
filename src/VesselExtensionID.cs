using System;

namespace Tallowmere2
{
	/// <summary>
	/// Ushort-backed; deprecated members keep values 1 to 4 so stored IDs still map to the same
	/// entries.
	/// </summary>
	public enum VesselExtensionID : ushort
	{
		Null,
		/// <summary>
		/// deprecated (2023 v0.24): attack power x2
		/// </summary>
		DoubleDamage_DEPRECATED,
		/// <summary>
		/// deprecated (2023 v0.24): movement speed x2
		/// </summary>
		Swiftness_DEPRECATED,
		/// <summary>
		/// deprecated (2023 v0.24): +3 knockback
		/// </summary>
		Knockback_DEPRECATED,
		/// <summary>
		/// deprecated (2023 v0.24): imune to poison
		/// </summary>
		PoisonImmunity_DEPRECATED,
		/// <summary>
		/// Mother's Milk - Temporary Regeneration Booster (Instant Heal)
		///	Ogre's Blood - Temporary Full Stun Resistance (against Bash and Debilitating Attacks)
		/// Arcane Juice - Temporary Reflectiveness (creatures that attack you get stunned for a moment)
		/// 
		/// Vampire's Tears - Temporary Life Leech (on hit/attack)
		/// Werewolf Foam - Temporary Killbonus (healonkill)
		/// Liquid Gold - Instantly drops gold as if you killed x creatures
		/// King's Marrow - Increases the chance for enemies to drop loot (money) on death for x combat phases
		/// 
		/// Pureed Porcupine - temporary Thorns
		/// Distilled Sparrow - temporary swiftness (boost walkspeed and dashspeed)
		/// Viper Venom - Temporarily auto-poisons your attacks (the actual built in poison on attack)
		/// Death's Blend - temporary deathstrike (the actual built in deathstrike on attack)
		/// Armadillo Sweat - temporary damage reduction (flat reduction to your own health damage)
		/// Wizard's Blood - temporary doubledamage
		/// 
		/// Blacksmith's Brew - Permanently Increases your Attack Power
		/// Maple Syrup - Permanently Increases your Maximum Health
		/// Rabbit Smoothie - Permanently Increases your Base Movement Speed
		/// Kangaroo Broth - Temporarily increases your knockback
		/// Genie Mist - Permanently improves the often hidden luck value you have
		/// Concentrated Clover - Temporarily improves your luck
		/// Mystery Mixture - Random Vessel Extension
		/// 
		/// </summary>
		MothersMilk_TempHealthRegen = 100,
		OgresBlood_TempStunImmunity,
		ArcaneJuice_TempStunOnHit,
		VampireTears_TempLifeLeech,
		WerewolfFoam_TempHealthOnKill,
		LiquidGold_InstantlyGainGold,
		KingsMarrow_TempGoldFind,
		PureedPorcupine_TempThorns,
		DistilledSparrow_TempMovementSpeed,
		ViperVenom_TempPoisonOnHit,
		DeathsBlend_TempDeathstrike,
		ArmadilloSweat_TempDamageReduction,
		WizardsBlood_TempDoubleDamage,
		BlacksmithsBrew_PermaAttackPower,
		MapleSyrup_PermaMaxHealth,
		RabbitSmoothie_PermaMovementSpeed,
		KangarooBroth_TempKnockback,
		GenieMist_PermaLuck,
		ConcentratedClover_TempLuck,
		MysteryMixture,
	}
}
