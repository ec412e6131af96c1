/*
 * Holds the base curse type and the builder that fills the database's curse list and curse lookup.
 * RebuildCursesForDatabase clears both collections and then registers thirteen pairing curses,
 * each tying a CurseID to one enemy type. It registers them through AddCurse, which keeps the list
 * and the dictionary in step. Subclasses override ID, the sentences and EnemyShouldSpawnInPairs;
 * the base versions log an error, return placeholder text or answer false.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Curse : Alterant
	{
		public static void RebuildCursesForDatabase(Database db)
		{
			// Clearing first makes the rebuild repeatable, because otherwise the second run would
			// add every ID to the dictionary again.
			db.list_curses.Clear();
			db.dict_curses.Clear();

			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.BanditsSpawnInPairs, EnemyType.Bandit));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.MagesSpawnInPairs, EnemyType.Mage));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.OutlandersSpawnInPairs, EnemyType.Outlander));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.BushidoSpawnInPairs, EnemyType.Bushido));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.BloatsSpawnInPairs, EnemyType.Bloat));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.ZaeriesSpawnInPairs, EnemyType.Zaerie));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.ElementalLordsSpawnInPairs, EnemyType.ElementalLord));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.ConductorsSpawnInPairs, EnemyType.Conductor));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.CrescentWarriorsSpawnInPairs, EnemyType.CrescentWarrior));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.FlailKnightsSpawnInPairs, EnemyType.FlailKnight));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.ArchersSpawnInPairs, EnemyType.Archer));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.GrenadiersSpawnInPairs, EnemyType.Grenadier));
			AddCurse(db, new Curse_EnemyTypeSpawnsInPairs(CurseID.LeapersSpawnInPairs, EnemyType.Leaper));
		}

		static void AddCurse(Database db, Curse curse)
		{
			db.list_curses.Add(curse);
			// Each registered curse needs its own CurseID, since the dictionary is keyed by it.
			db.dict_curses.Add(curse.ID, curse);
		}

		public virtual CurseID ID
		{
			get
			{
				Debug.LogError("ERROR: CurseID has not been overridden for " + GetType().Name);
				return CurseID.Null;
			}
		}

		public virtual string Sentence
		{
			get { return "<Curse.Sentence>"; }
		}

		public virtual string Sentence_PostReceive
		{
			get { return "<Curse.Sentence_PostReceive>"; }
		}

		public virtual bool EnemyShouldSpawnInPairs(EnemyType enemyType)
		{
			return false;
		}
	}
}
