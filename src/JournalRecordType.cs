/*
 * Ushort journal statistic kinds numbered by declaration order, from Null at 0 to HealthRecovered
 * at 21.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum JournalRecordType : ushort
	{
		Null,

		Character,
		RoomReached,
		TimeElapsed,
		EnemiesSlain,
		SoulsCollected,

		/// <summary>
		/// Follows SoulsCollected at 5, so AttacksLaunched is 6.
		/// </summary>
		AttacksLaunched,
		AttacksLanded,
		Accuracy,

		DamageDealt,
		HighestHit,
		DeathstrikesLanded,
		Jumps,
		CritsLanded,

		IncomingHitsBlocked,
		IncomingHitsReceived,
		IncomingDamageBlocked,
		IncomingDamageReceived,

		HeartsCollected,
		PotionsConsumed,
		HealsFromTallowmere,
		HealthRecovered,
	}
}
