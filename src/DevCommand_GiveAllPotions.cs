/*
 * For each active human player that has a creature, creates one plain potion per vessel intensity
 * profile, then one potion per intensity for every vessel extension in the database. Each potion
 * is handed over through GivePotion.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_GiveAllPotions : DevCommand
	{
		public override void _OnExecute()
		{
			foreach(Player player in game.activeHumanPlayers)
			{
				// Players without a creature are skipped.
				if(player.creature)
				{
					CreatureStruct creatureStruct = player.creature.creatureStruct;

					SeedFactory seedFactory = game.seedFactory_generic;
					
					// Tier potions
					for (int i = 0; i < db.list_vesselIntensityProfiles.Count; i++)
					{
						VesselExtensionID ve = VesselExtensionID.Null;
						// Intensities start at 1, so the index is shifted: with three intensity
						// profiles, i = 0, 1, 2 gives intensities 1, 2, 3.
						VesselIntensity tier = (VesselIntensity)(byte)(i + 1);
						VesselStruct vs = new VesselStruct(tier, ve, seedFactory);
						SimpleItemStruct potion = new SimpleItemStruct(vs);
						GivePotion(creatureStruct, potion);
					}

					// Extension potions
					foreach (VesselExtension ve in db.database2.list_vesselExtensions)
					{
						for (int i = 0; i < db.list_vesselIntensityProfiles.Count; i++)
						{
							VesselExtensionID ve_id = ve.id;
							VesselIntensity tier = (VesselIntensity)(byte)(i + 1);
							VesselStruct vs = new VesselStruct(tier, ve_id, seedFactory);
							SimpleItemStruct potion = new SimpleItemStruct(vs);
							GivePotion(creatureStruct, potion);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives the potion a new master net ID and inserts it into the current game's net ID
		/// database before the creature acquires or equips it. The item is registered before anyone
		/// holds it.
		/// </summary>
		private void GivePotion(CreatureStruct creatureStruct, SimpleItemStruct potionStruct)
		{
			NetIDDatabase netIdDatabase = game.currentGameStruct.netIDDatabase;
			potionStruct.AssignNewNetID(netIdDatabase, NetIDType.Master);
			netIdDatabase.InsertInventoryItemStruct(potionStruct);
			creatureStruct.AcquireOrEquipInventoryItemStruct(potionStruct);
		}
	}
}
