/*
 * Curses are listed as explicit 16-bit numbers arranged in bands: pair spawns at 1–13 and 100,
 * blanket effects at 101–176, then from 200 one band per effect, each giving one member to each of
 * several creature families. Because every value is written out, adding a member never renumbers
 * the others, but a family's position inside a band is not the same in every band, so no member
 * can be derived from another by a fixed offset.
 */
namespace Tallowmere2
{
	/// <summary>
	/// The 16-bit backing is needed because the bands reach 1710, above the 255 a byte holds; Null
	/// at 0 is also what an unset CurseID field holds.
	/// </summary>
	public enum CurseID : ushort
	{
		Null = 0,
		
		
		// ENEMY SPAWNS
		
		BanditsSpawnInPairs = 1,
		/// <summary>
		/// Family pair-spawn curses run 1 to 13 without gaps, and the catch-all for every mob sits
		/// apart at 100.
		/// </summary>
		MagesSpawnInPairs = 2,
		OutlandersSpawnInPairs = 3,
		BushidoSpawnInPairs = 4,
		BloatsSpawnInPairs = 5,
		ZaeriesSpawnInPairs = 6,
		ElementalLordsSpawnInPairs = 7,
		ConductorsSpawnInPairs = 8,
		CrescentWarriorsSpawnInPairs = 9,
		FlailKnightsSpawnInPairs = 10,
		ArchersSpawnInPairs = 11,
		GrenadiersSpawnInPairs = 12,
		LeapersSpawnInPairs = 13,
		/// <summary>
		/// At 100 this member sits directly before the blanket band's first value, 101, so the two
		/// bands touch.
		/// </summary>
		AllMobsSpawnInPairs = 100,
		
		
		// AUTOMATICALLY APPLIED EFFECTS
		
		StunDurationsAreDoubledAgainstPlayers = 101,
		/// <summary>
		/// Blanket effects fill 101 to 176 contiguously, so the next one takes 177, leaving 23
		/// values, 177 to 199, before the attack-speed band at 200.
		/// </summary>
		PoisonDurationsAreDoubledAgainstPlayers = 102,
		EnemiesGainStunImmunity = 103,
		EnemiesGainPoisonImmunity = 104,
		AllEnemiesGainKnockback = 105,
		AllEnemiesGainAnExtraAttack = 106,
		AllEnemiesAttackQuickly = 107,
		ArchersGainExplosiveArrows = 108,
		OutlandersGainExplosiveBoomerangs = 109,
		MerchantPricesRaisedBy10Percent = 110,
		SellingItemsAreWorth10PercentLess = 111,
		PlayerMovementSpeedDecreasedBy10Percent = 112,		
		AllEnemiesBecomeTiny = 113,
		AllEnemiesBecomeLarge = 114,
		AllEnemiesMoveFast = 115,
		AllEnemiesDealDoubleDamage = 116,
		LoseHalfYourGold = 117,
		LoseAllYourGold = 118,
		AllEnemiesGainDoubleHealth = 119,
		HeartHealingDecreasedBy50Percent = 120,
		EnemiesNoLongerDropHearts = 121,
		GoldPickupValuesReducedByHalf = 122,
		EnemiesNoLongerDropGold = 123,
		AllEnemiesGainDeathstrikeImmunity = 124,
		AllEnemiesGainLifesteal = 125,
		AllEnemiesGainHealthRegen = 126,
		PlayerHealthRegenIsNulled = 127,
		LadyTallowmereNoLongerHeals = 128,
		DemonStatuesLockAwayOneReward = 129,
		DemonStatuesNoLongerOfferBonusRewards = 130,
		WaypointsNoLongerSpawn = 131,
		AllElitesGainStunImmunity = 132,
		AllElitesGainPoisonImmunity = 133,
		AllElitesGainKnockbackImmunity = 134,
		AllElitesGainDoubleDamage = 135,
		AllElitesGainDoubleHealth = 136,
		DamageAgainstElitesIsReducedByHalf = 137,
		AllElitesGainKnockback = 138,
		AllElitesGainAnExtraAttack = 139,
		AllElitesAttackQuickly = 140,
		AllElitesMoveFast = 141,
		ElitesNoLongerDropGold = 142,
		ElitesNoLongerSpawnChests = 143,
		AllElitesGainDeathstrikeImmunity = 144,
		AllElitesGainLifesteal = 145,
		AllElitesGainHealthRegen = 146,
		ElitesNoLongerDropHearts = 147,
		EnemiesOnlyDropSoulsHalfTheTime = 148,
		TakesTwiceAsManySoulsToLevelUp = 149,
		RoomsSometimesNoLongerContainChests = 150,
		AllElitesDropGrenadesOnDeath = 151,
		AllEnemiesDropGrenadesOnDeath = 152,
		PotionsAreNoLongerAllowed = 153,
		HealingInRoomsIsNoLongerAllowed = 154,
		PoisonNowStunsPlayers = 155,
		FireNowStunsPlayers = 156,
		PhysicalAttacksNowStunsPlayers = 157,
		RoomsAreFilledWithZaeries = 158,
		ChestQuantityIsDiminished = 159,
		MerchantPricesAreDoubled = 160,
		TrapSpawnRatesAreDoubled = 161,
		TrapsDealDoubleDamage = 162,
		TrapsMoveFaster = 163,
		LightningNowStunsPlayers = 164,
		PlayerMeleeAttacksNowTeleportThePlayer = 165,
		PlayerJumpStrengthReducedByHalf = 166,
		PlayerCanNoLongerAttackInMidair = 167,
		PlayerNoLongerSpinsWhenJumping = 168,
		PlayerLuckIsReducedByHalf = 169,
		PlayerLuckIsNulled = 170,
		PlayerGoldFindIsNulled = 171,
		PlayerHealthOnKillIsNulled = 172,
		PlayerRacialTraitIsNulled = 173,
		AllEnemiesCanNowDodge = 174,
		ElitesCanNowDodge = 175,
		DemonStatuesNoLongerSpawnInRooms = 176,
		

		// ATTACK QUICKER
	
		MagesAttackQuickly = 200,
		/// <summary>
		/// The attack-speed band has no Bandits entry, so it opens with Mages at 200 and ends with
		/// Leapers at 209; each family sits one place lower than in the damage band, for example
		/// Mages 200 here but 301 there.
		/// </summary>
		OutlandersAttackQuickly = 201,
		BushidoGirlsAttackQuickly = 202,
		ElementalLordsAttackQuickly = 203,
		ConductorsAttackQuickly = 204,
		CresentWarriorsAttackQuickly = 205,
		FlailKnightsAttackQuicky = 206,
		ArchersAttackQuickly = 207,
		GrenadiersAttackQuickly = 208,
		LeapersAttackQuickly = 209,
		
		
		// DAMAGE DEALERS
		
		BanditsDealDoubleDamage = 300,
		MagesDealDoubleDamage = 301,
		OutlandersDealDoubleDamage = 302,
		
		/// <summary>
		/// Numbering skips 303 and 304, so BushidoGirls are 305 here; from this member the damage
		/// band runs contiguously to Leapers at 314.
		/// </summary>
		BushidoGirlsDealDoubleDamage = 305,
		BloatsDealDoubleDamage = 306,
		ZaeriesDealDoubleDamage = 307,
		ElementalLordsDealDoubleDamage = 308,
		ConductorsDealDoubleDamage = 309,
		CrescentWarriorsDealDoubleDamage = 310,
		FlailKnightsDealDoubleDamage = 311,
		ArchersDealDoubleDamage = 312,
		GrenadiersDealDoubleDamage = 313,
		LeapersDealDoubleDamage = 314,
		
		
		// MULTISHOT
		
		MagesGainMultishot = 400,
		/// <summary>
		/// Multishot and bouncy curses share the 400 band: multishot holds 400 and 401, and bouncy
		/// continues at 402 and 403.
		/// </summary>
		ArchersGainMultiShot = 401,
		
		
		// BOUNCY
		
		MagesGainBouncyProjectiles = 402,
		GrenadiersGainBouncyProjectiles = 403,
		
		
		// KNOCKBACK
		
		BanditsGainKnockback = 500,
		/// <summary>
		/// The knockback band holds twelve families, including CrescentWarriors and Zaeries but no
		/// Bloats, so Zaeries are 504 here but 605 in the tiny band, which lists Bloats and omits
		/// CrescentWarriors.
		/// </summary>
		MagesGainKnockback = 501,
		OutlandersGainKnockback = 502,
		BushidoGirlsGainKnockback = 503,
		ZaeriesGainKnockback = 504,
		ElementalLordsGainKnockback = 505,
		ConductorsGainKnockback = 506,
		CrescentWarriorsGainKnockback = 507,
		FlailKnightsGainKnockback = 508,
		ArchersGainKnockback = 509,
		GrenadiersGainKnockback = 510,
		LeapersGainKnockback = 511,
		
		
		// TINY
		
		BanditsBecomeTiny = 600,
		/// <summary>
		/// The tiny, large, move-fast, double-health and no-gold bands share one twelve-family
		/// order, so in each of them Leapers end at offset 11: 611, 711, 811, 911 and 1111.
		/// </summary>
		MagesBecomeTiny = 601,
		OutlandersBecomeTiny = 602,
		BushidoGirlsBecomeTiny = 603,
		BloatsBecomeTiny = 604,
		ZaeriesBecomeTiny = 605,
		ElementalLordsBecomeTiny = 606,
		ConductorsBecomeTiny = 607,
		FlailKnightsBecomeTiny = 608,
		ArchersBecomeTiny = 609,
		GrenadiersBecomeTiny = 610,
		LeapersBecomeTiny = 611,


		// LARGE
		
		BanditsBecomeLarge = 700,
		MagesBecomeLarge = 701,
		OutlandersBecomeLarge = 702,
		BushidoGirlsBecomeLarge = 703,
		BloatsBecomeLarge = 704,
		ZaeriesBecomeLarge = 705,
		ElementalLordsBecomeLarge = 706,
		ConductorsBecomeLarge = 707,
		FlailKnightsBecomeLarge = 708,
		ArchersBecomeLarge = 709,
		GrenadiersBecomeLarge = 710,
		LeapersBecomeLarge = 711,
		
		
		// MOVE FAST
		
		BanditsMoveFast = 800,
		MagesMoveFast = 801,
		OutlandersMoveFast = 802,
		BushidoGirlsMoveFast = 803,
		BloatsMoveFast = 804,
		ZaeriesMoveFast = 805,
		ElementalLordsMoveFast = 806,
		ConductorsMoveFast = 807,
		FlailKnightsMoveFast = 808,
		ArchersMoveFast = 809,
		GrenadiersMoveFast = 810,
		LeapersMoveFast = 811,
		
		
		// 2X HEALTH
		
		BanditsGainDoubleHealth = 900,
		MagesGainDoubleHealth = 901,
		OutlandersGainDoubleHealth = 902,
		BushidoGirlsGainDoubleHealth = 903,
		BloatsGainDoubleHealth = 904,
		ZaeriesGainDoubleHealth = 905,
		ElementalLordsGainDoubleHealth = 906,
		ConductorsGainDoubleHealth = 907,
		FlailKnightsGainDoubleHealth = 908,
		ArchersGainDoubleHealth = 909,
		GrenadiersGainDoubleHealth = 910,
		LeapersGainDoubleHealth = 911,
		
		
		// NO LONGER DROP HEARTS
		
		BanditsNoLongerDropHearts = 1000,
		/// <summary>
		/// The no-hearts band omits Zaeries, so it has eleven members ending at 1010, and
		/// Conductors are 1006 here against 1107 in the no-gold band.
		/// </summary>
		MagesNoLongerDropHearts = 1001,
		OutlandersNoLongerDropHearts = 1002,
		BushidoGirlsNoLongerDropHearts = 1003,
		BloatsNoLongerDropHearts = 1004,
		ElementalLordsNoLongerDropHearts = 1005,
		ConductorsNoLongerDropHearts = 1006,
		FlailKnightsNoLongerDropHearts = 1007,
		ArchersNoLongerDropHearts = 1008,
		GrenadiersNoLongerDropHearts = 1009,
		LeapersNoLongerDropHearts = 1010,
		
		
		// NO LONGER DROP GOLD
		
		BanditsNoLongerDropGold = 1100,
		MagesNoLongerDropGold = 1101,
		OutlandersNoLongerDropGold = 1102,
		BushidoGirlsNoLongerDropGold = 1103,
		BloatsNoLongerDropGold = 1104,
		ZaeriesNoLongerDropGold = 1105,
		ElementalLordsNoLongerDropGold = 1106,
		ConductorsNoLongerDropGold = 1107,
		FlailKnightsNoLongerDropGold = 1108,
		ArchersNoLongerDropGold = 1109,
		GrenadiersNoLongerDropGold = 1110,
		LeapersNoLongerDropGold = 1111,
		
		
		// LIFESTEAL
		
		BanditsGainLifesteal = 1200,
		/// <summary>
		/// The lifesteal, health-regen, no-souls, grenade, damage-halving and dodge bands share one
		/// eleven-family order without Bloats or CrescentWarriors, so each ends with Leapers at
		/// offset 10, for example 1210 and 1710.
		/// </summary>
		MagesGainLifesteal = 1201,
		OutlandersGainLifesteal = 1202,
		BushidoGirlsGainLifesteal = 1203,
		ZaeriesGainLifesteal = 1204,
		ElementalLordsGainLifesteal = 1205,
		ConductorsGainLifesteal = 1206,
		FlailKnightsGainLifesteal = 1207,
		ArchersGainLifesteal = 1208,
		GrenadiersGainLifesteal = 1209,
		LeapersGainLifesteal = 1210,


		// HEALTH REGEN
		
		BanditsGainHealthRegen = 1300,
		MagesGainHealthRegen = 1301,
		OutlandersGainHealthRegen = 1302,
		BushidoGirlsGainHealthRegen = 1303,
		ZaeriesGainHealthRegen = 1304,
		ElementalLordsGainHealthRegen = 1305,
		ConductorsGainHealthRegen = 1306,
		FlailKnightsGainHealthRegen = 1307,
		ArchersGainHealthRegen = 1308,
		GrenadiersGainHealthRegen = 1309,
		LeapersGainHealthRegen = 1310,
		
		
		// SOULS
		
		BanditsNoLongerDropSouls = 1400,
		MagesNoLongerDropSouls = 1401,
		OutlandersNoLongerDropSouls = 1402,
		BushidoGirlsNoLongerDropSouls = 1403,
		ZaeriesNoLongerDropSouls = 1404,
		ElementalLordsNoLongerDropSouls = 1405,
		ConductorsNoLongerDropSouls = 1406,
		FlailKnightsNoLongerDropSouls = 1407,
		ArchersNoLongerDropSouls = 1408,
		GrenadiersNoLongerDropSouls = 1409,
		LeapersNoLongerDropSouls = 1410,
		
		
		// GRENADES ON DEATH
		
		BanditsDropGrenadesOnDeath = 1500,
		MagesDropGrenadesOnDeath = 1501,
		OutlandersDropGrenadesOnDeath = 1502,
		BushidoGirlsDropGrenadesOnDeath = 1503,
		ZaeriesDropGrenadesOnDeath = 1504,
		ElementalOrdsDropGrenadesOnDeath = 1505,
		ConductorsDropGrenadesOnDeath = 1506,
		FlailKnightsDropGrenadesOnDeath = 1507,
		ArchersDropGrenadesOnDeath = 1508,
		GrenadiersDropGrenadesOnDeath = 1509,
		LeapersDropGrenadesOnDeath = 1510,
		
		
		// NERFED
		
		DamageAgainstBanditsIsReducedByHalf = 1600,
		/// <summary>
		/// This band matches the lifesteal order member for member, so 1605 and 1205 both belong to
		/// ElementalLords.
		/// </summary>
		DamageAgainstMagesIsReducedByHalf = 1601,
		DamageAgainstOutlandersIsReducedByHalf = 1602,
		DamageAgainstBushidoGirlsIsReducedByHalf = 1603,
		DamageAgainstZaeriesIsReducedByHalf = 1604,
		DamageAgainstElementalLordsIsReducedByHalf = 1605,
		DamageAgainstConductorsIsReducedByHalf = 1606,
		DamageAgainstFlailKnightsIsReducedByHalf = 1607,
		DamageAgainstArchersIsReducedByHalf = 1608,
		DamageAgainstGrenadiersIsReducedByHalf = 1609,
		DamageAgainstLeapersIsReducedByHalf = 1610,
		
		
		// DODGEY
		
		BanditsCanNowDodge = 1700,
		MagesCanNowDodge = 1701,
		OutlandersCanNowDodge = 1702,
		BushidoGirlsCanNowDodge = 1703,
		ZaeriesCanNowDodge = 1704,
		ElementalLordsCanNowDodge = 1705,
		ConductorsCanNowDodge = 1706,
		FlailKnightsCanNowDodge = 1707,
		ArchersCanNowDodge = 1708,
		GrenadiersCanNowDodge = 1709,
		/// <summary>
		/// At 1710 this is the highest CurseID value.
		/// </summary>
		LeapersCanNowDodge = 1710,
	}
}
