/*
 * Creature prefabs as explicit 16-bit values in hundred-wide bands: enemies from 10, bosses at 100
 * and from 500, kittens at 200, friendly at 300, and non-player characters at 400.
 */
namespace Tallowmere2
{
	public enum CreaturePrefabID : ushort
	{
		Null = 0,
		
		Custom = 1,
		
		/// <summary>
		/// Enemy prefabs fill 10 to 37 contiguously, leaving 2 to 9 free after Custom.
		/// </summary>
		Enemy_FireSpitter = 10,
		Enemy_CrescentWarrior = 11,
		Enemy_Conductor = 12,
		Enemy_Bushido = 13,
		Enemy_Archer = 14,
		Enemy_Bandit = 15,
		Enemy_Zaerie = 16,
		Enemy_TrainingDummy = 17,
		Enemy_Leaper = 18,
		Enemy_FlailKnight = 19,
		Enemy_FlameLord = 20,
		Enemy_PoisonSpitter = 21,
		Enemy_ArcaneSpitter = 22,
		Enemy_PoisonLord = 23,
		Enemy_Grenadier = 24,
		Enemy_ArcaneLord = 25,
		Enemy_Outlander = 26,
		Enemy_Bloat = 27,
		Enemy_ArcaneArcher = 28,
		Enemy_PoisonArcher = 29,
		Enemy_GoldenZaerie = 30,
		Enemy_Outlander_Poison = 31,
		Enemy_CrescentWarrior_Arcane = 32,
		Enemy_CrescentWarrior_Fire = 33,
		Enemy_CrescentWarrior_Lightning = 34,
		Enemy_CrescentWarrior_Poison = 35,
		Enemy_Grenadier_Lightning = 36,
		Enemy_Grenadier_Poison = 37,
		
		Boss_Bushido = 100,
		
		Neutral_Kitten = 200,
		
		LockedAreaKitten = 201,
		
		Friendly_Skeleton = 300,
		
		NPC_LadyTallowmere = 400,
		NPC_MrBigguns = 401,
		NPC_Kitten = 402,
		NPC_Guard = 403,
		NPC_BlacksmithMatthias = 404,
		NPC_Punisher = 405,
		NPC_Raven = 406,
		NPC_Merchant = 407,
		NPC_OldManMazaar = 408,
		NPC_HydraCultist = 409,
		NPC_Wisp = 410,
		
		/// <summary>
		/// Boss prefab numbers differ from the boss body numbers, for example Boss_Hydra is 502
		/// here but 101 as a body, so the two enums do not convert into each other by cast.
		/// </summary>
		Boss_Ruskarro = 500,
		Boss_Raven = 501,
		Boss_Hydra = 502,
		Boss_Wisp = 503,
	}
}
