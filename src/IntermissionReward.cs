/*
 * Ushort intermission reward kinds for player, enemy or room modifiers.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum IntermissionReward : ushort
	{
		Null,

		PlayerGainedHealth,
		PlayerGainedDamage,
		PlayerGainedGold,

		EnemyGainedHealth,
		EnemyGainedDamage,

		RoomModifiersAdded,
	}
}
