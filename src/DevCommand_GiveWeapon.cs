/*
 * Gives each active human player who has a creature a tier 1, rarity 1 weapon of the configured
 * prefab. It passes the highest room reached, raised to at least 1, to NewWeaponStruct. The weapon
 * then goes through the acquire-or-equip call with the first flag set.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_GiveWeapon : DevCommand
	{
		[Header("DevCommand: Give Weapon")]
		public Weapon weaponPrefab;
		/// <summary>
		/// The same element feeds the random name roll, the weapon struct and the label's generic
		/// name.
		/// </summary>
		public Element element;

		public override string Name
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Add(languageString_name.LocalisedString);
				// The [weapon_name] token in the localised label becomes the prefab's generic name
				// for this element.
				stringBuilder.Replace("[weapon_name]", weaponPrefab.GetGenericName(element));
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
					ushort num = game.currentGameStruct.HighestRoomNumberReached;
					if (num < 1)
					{
						num = 1;
					}

					WeaponStruct weaponStruct = weaponPrefab.NewWeaponStruct(
						weaponPrefab.profile.GetRandomNameIndex(element, rarityTierComboID, game.seedFactory_generic),
						db.rarityTierCombos[rarityTierComboID],
						element,
						num
					);

					CreatureStruct creatureStruct = player.creature.creatureStruct;
					NetIDDatabase netIDDatabase = creatureStruct.parentNetIDDatabase;
					weaponStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
					netIDDatabase.InsertInventoryItemStruct(weaponStruct);
					creatureStruct.AcquireOrEquipInventoryItemStruct(weaponStruct, true, false);
				}
			}
		}
	}
}
