/*
 * For every active human player that has a creature, builds one weapon struct for every
 * combination of weapon, rarity 1 to 7 and name-element pair. All are built at tier 1. It then
 * registers each weapon and gives it to the creature in list order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_GiveAllWeapons : DevCommand
	{
		public override void _OnExecute()
		{
			Rarity[] rarities = new Rarity[]
			{
				db.rarity1,
				db.rarity2,
				db.rarity3,
				db.rarity4,
				db.rarity5,
				db.rarity6,
				db.rarity7
			};

			foreach (Player player in game.activeHumanPlayers)
			{
				if(player.creature)
				{
					// Weapons are all built first and then registered and handed over in a second
					// pass.
					List<WeaponStruct> orderedWeapons = new List<WeaponStruct>();

					ushort roomNumber = game.currentGameStruct.HighestRoomNumberReached;
					// A value of 0 is raised to 1, so weapons are always built for at least room
					// 1.
					if(roomNumber < 1)
						roomNumber = 1;

					foreach (Weapon weapon in db.weapons)
					{
						foreach (Rarity rarity in rarities)
						{
							// With 2 weapons of 3 element pairs each, this yields 2 × 7 × 3 = 42
							// weapon structs per player.
							foreach(ItemNameElementPair ine in weapon.profile.itemNameElementPairs)
							{
								// Every weapon is built at tier 1, in the loop's rarity.
								RarityTierComboID rarityTierComboID = db.GetRarityTierComboID(db.itemTier_1, rarity);
								// A random name index is chosen for the pair's element and the
								// tier 1 combo, using the generic seed factory.
								WeaponStruct weaponStruct = weapon.NewWeaponStruct(weapon.profile.GetRandomNameIndex(ine.element, rarityTierComboID, game.seedFactory_generic), db.rarityTierCombos[rarityTierComboID], ine.element, roomNumber);
								orderedWeapons.Add(weaponStruct);
							}
						}
					}

					CreatureStruct creatureStruct = player.creature.creatureStruct;
					// Registration goes into the creature's own parent net ID database, whereas
					// GivePotion uses the current game's database.
					NetIDDatabase channel = creatureStruct.parentNetIDDatabase;
					
					foreach(WeaponStruct weaponStruct in orderedWeapons)
					{
						weaponStruct.AssignNewNetID(channel, NetIDType.Master);
						channel.InsertInventoryItemStruct(weaponStruct);
						creatureStruct.AcquireOrEquipInventoryItemStruct(weaponStruct);
					}
				}
			}
		}
	}
}
