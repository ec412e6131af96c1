/*
 * A single curse class covers every pairing curse. It holds a CurseID and an EnemyType given at
 * construction, and it fills "[enemy_name_plural]" in its localised sentences with the plural of
 * that enemy type. EnemyShouldSpawnInPairs answers true for that one type only.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class Curse_EnemyTypeSpawnsInPairs : Curse
	{
		CurseID curseID;
		EnemyType enemyType;

		public Curse_EnemyTypeSpawnsInPairs(CurseID newCurseID, EnemyType newEnemyType)
		{
			curseID = newCurseID;
			enemyType = newEnemyType;
		}

		public override CurseID ID
		{
			get { return curseID; }
		}

		public override string Sentence
		{
			get { return GetSentence("Curse_XWillSpawnInPairs"); }
		}

		public override string Sentence_PostReceive
		{
			get { return GetSentence("Curse_XWillNowSpawnInPairs"); }
		}

		string GetSentence(string stringID)
		{
			return New.StringBuilder(GetString(stringID)).Replace("[enemy_name_plural]", enemyType.ToPlural()).ToString();
		}

		public override bool EnemyShouldSpawnInPairs(EnemyType otherEnemyType)
		{
			return otherEnemyType == enemyType;
		}
	}
}
