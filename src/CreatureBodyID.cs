/*
 * Creature bodies as explicit 16-bit values: ordinary bodies run 1 to 32 without gaps, and boss
 * bodies start separately at 100.
 */
namespace Tallowmere2
{
	public enum CreatureBodyID : ushort
	{
		Null = 0,

		// Use these.
		CrescentWarrior = 1,
		RedMage = 2,
		LadyTallowmere = 3,
		Dog = 4,
		GoatLord = 5,
		Catbeast = 6,
		Ghoul = 7,
		Bandit = 8,
		BushidoGirl = 9,
		Kitten = 10,
		Skeleton = 11,
		Zaerie = 12,
		TrainingDummy = 13,
		Leaper = 14,
		MrBigguns = 15,
		Ruskarro = 16,
		FlailKnight = 17,
		Merchant = 18,
		Guard = 19,
		Blacksmith_Matthias = 20,
		Blacksmith_Jeremiah = 21,
		Punisher = 22,
		Outlander = 23,
		Bloat = 24,
		CrescentWarrior2 = 25,
		FireMage2 = 26,
		FlailKnight2 = 27,
		GoldenZaerie = 28,
		OldManMazaar = 29,
		Leaper2 = 30,
		HydraCultist = 31,
		Wisp = 32,
		
		/// <summary>
		/// Boss bodies use 100 to 103, so ordinary bodies can reach 99 before meeting this band.
		/// </summary>
		Boss_Bushido = 100,
		Boss_Hydra = 101,
		Boss_Raven = 102,
		Boss_Wisp = 103,
	}
}
