/*
 * Offline only: makes each active human player's creature hold the configured temporary item. The
 * label is the localised name plus the item's name.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_HoldTemporaryItem : DevCommand
	{
		[Header("Hold Temp Item")]
		public TemporaryItem itemPrefab;

		public override string Name => New.StringBuilder(this.languageString_name.LocalisedString).AddColonAndSpace().Add(this.itemPrefab.Name).ToString();

		public override void _OnExecute()
		{
			if (device.IsOffline)
			{
				foreach (Player player in game.activeHumanPlayers)
				{
					if (player.creature)
					{
						// Set before HoldTemporaryItemIfNeeded runs, so that call sees the new
						// prefab.
						player.creature.creatureStruct.currentTemporaryItemPrefab = this.itemPrefab;
						player.creature.HoldTemporaryItemIfNeeded();
					}
				}
			}
		}
	}
}
