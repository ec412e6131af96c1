/*
 * Maps each listed enemy type to its localised plural name through the global database. Any other
 * type returns the literal placeholder "<EnemyType.ToPlural>".
 */
namespace Tallowmere2
{
	public static class ExtensionMethods_EnemyType
	{
		public static string ToPlural(this EnemyType enemyType)
		{
			Database db = Database.Global;
			switch (enemyType)
			{
				case EnemyType.CrescentWarrior: { return db._GetString("EnemyNames_CrescentWarriors"); }
				case EnemyType.Mage: { return db._GetString("EnemyNames_Mages"); }
				case EnemyType.Conductor: { return db._GetString("EnemyNames_Conductors"); }
				case EnemyType.Bushido: { return db._GetString("EnemyNames_Bushido"); }
				case EnemyType.Archer: { return db._GetString("EnemyNames_Archers"); }
				case EnemyType.Bandit: { return db._GetString("EnemyNames_Bandits"); }
				case EnemyType.FlailKnight: { return db._GetString("EnemyNames_FlailKnights"); }
				case EnemyType.Leaper: { return db._GetString("EnemyNames_Leapers"); }
				case EnemyType.Zaerie: { return db._GetString("EnemyNames_Zaeries"); }
				case EnemyType.Grenadier: { return db._GetString("EnemyNames_Grenadiers"); }
				case EnemyType.ElementalLord: { return db._GetString("EnemyNames_ElementalLords"); }
				case EnemyType.Outlander: { return db._GetString("EnemyNames_Outlanders"); }
				case EnemyType.Bloat: { return db._GetString("EnemyNames_Bloats"); }
			}
			// Returned for any EnemyType value without a case above.
			return "<EnemyType.ToPlural>";
		}
	}
}
