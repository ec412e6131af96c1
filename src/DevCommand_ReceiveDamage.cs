/*
 * Offline only: hits each active human player's creature for 3 physical damage at its own
 * position, with no attacker. The last-hit record names the necrotic element and the dark faction.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class DevCommand_ReceiveDamage : DevCommand
	{
		public override void _OnExecute()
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
						player.creature.creatureStruct.ReceiveDamage(null, player.creature.body.transform.position, damageBlob, null, lastHitInfo);
					}
				}
			}
		}
	}
}
