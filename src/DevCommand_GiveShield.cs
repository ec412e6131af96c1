/*
 * Gives each active human player who has a creature a tier 1, rarity 1 shield of the configured
 * prefab, built with the highest room number reached. The shield goes through the creature's
 * acquire-or-equip call with the first flag set. The label replaces the [shield_name] token in the
 * localised name with the prefab's generic name.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_GiveShield : DevCommand
	{
		[Header("DevCommand: Give Shield")]
		public Shield shieldPrefab;

		public override string Name
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Add(languageString_name.LocalisedString);
				stringBuilder.Replace("[shield_name]", shieldPrefab.GetGenericName());
				return stringBuilder.ToString();
			}
		}

		public override void _OnExecute()
		{
			foreach (Player player in game.activeHumanPlayers)
			{
				if (player.creature)
				{
					RarityTierComboID rarityTierComboID = RarityTierComboID.Tier1_Rarity1;
					// A run that has reached no room reports 0, which is raised to 1, so a fresh
					// game still passes 1 here.
					ushort num = game.currentGameStruct.HighestRoomNumberReached;
					if (num < 1)
					{
						num = 1;
					}

					ShieldStruct shieldStruct = new ShieldStruct(
						shieldPrefab.itemID,
						shieldPrefab.profile.GetRandomNameIndex(null, rarityTierComboID, game.seedFactory_generic),
						db.rarityTierCombos[rarityTierComboID],
						num
					);

					CreatureStruct creatureStruct = player.creature.creatureStruct;
					NetIDDatabase netIDDatabase = creatureStruct.parentNetIDDatabase;
					shieldStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
					netIDDatabase.InsertInventoryItemStruct(shieldStruct);
					creatureStruct.AcquireOrEquipInventoryItemStruct(shieldStruct, true, false);
				}
			}
		}
	}
}
