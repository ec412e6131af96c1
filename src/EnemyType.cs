/*
 * Ushort enemy kinds numbered in order, from Null at 0 to Bloat at 13.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum EnemyType : ushort
	{
		Null,
		CrescentWarrior,
		Mage,
		Conductor,
		Bushido,
		Archer,
		Bandit,
		FlailKnight,
		Leaper,
		Zaerie,
		Grenadier,
		ElementalLord,
		Outlander,
		Bloat,
	}
}
