/*
 * Offline only: deals each active human player's creature 3 physical damage at the world origin,
 * then heals it by the same 3 points straight after. It returns true even online, when nothing
 * happens.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ReceiveDamageAndHeal : DevCommand
	{
		public override bool _ExecuteCommand()
		{
			if (device.IsOffline)
			{
				List<Player> activeHumanPlayers = game.activeHumanPlayers;
				foreach (Player player in activeHumanPlayers)
				{
					if (player.creature)
					{
						DamageBlob damageBlob = new DamageBlob(3, InventoryItemID.Null, db.element_physical);
						LastHitInfo lastHitInfo = new LastHitInfo(InventoryItemID.Null, ElementID.Necrotic, FactionID.Dark);
						player.creature.creatureStruct.ReceiveDamage(null, new Vector2(0f, 0f), damageBlob, null, lastHitInfo);
						player.creature.creatureStruct.ReceiveHealing(3u, true, false, HealingType.Default);
					}
				}
			}
			return true;
		}
	}
}
