/*
 * Spawns the configured creature next to the first active human player, but only while the
 * dungeon-romping game state is on the stack. Online, the prefab id and position go to the server
 * as a spawn-creature message. Offline, a level 1 creature struct is built locally, imported into
 * the game's net ID database inside a room blob, given its starting weapon and instantiated.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_SpawnCreature : DevCommand
	{
		[Header("DevCommand: SpawnCreature")]
		public CreaturePrefab creaturePrefab;

		public override string Name
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Add(languageString_name.LocalisedString);
				// The localised name's [creature_name] token becomes the prefab's own localised
				// name.
				stringBuilder.Replace("[creature_name]", creaturePrefab.languageString_name.LocalisedString);
				return stringBuilder.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			if (!db.gameState_rompingThroughDungeon.IsOnStack) { return false; }
			
			CreatureBody creatureBody = game.activeHumanPlayers[0].creature.body;
			// Facing west gives x - 2, otherwise x + 2, and y is raised 0.5. For example, a player
			// at (10, 3) facing east spawns the creature at (12, 3.5).
			float stackX = creatureBody.IsFacingWest ? -2.0f : 2.0f;
			Vector2 position = (creatureBody.transform.position + new Vector3(stackX, 0.5f));

			if (device.IsOnline)
			{
				NetworkStruct_UShort_Vector2 blob = new NetworkStruct_UShort_Vector2((ushort)creaturePrefab.id, position);
				network.message_spawnCreature.SendToServer(blob);
			}
			else
			{
				NetIDDatabase netIDDatabase = game.currentGameStruct.netIDDatabase;
				
				List<GibID> extraFloorGibIds = null;
				// Only the Golden Zaerie gets an extra floor gib list, holding FloorGib18. Every
				// other prefab passes null.
				if (creaturePrefab.id == CreaturePrefabID.Enemy_GoldenZaerie)
				{
					extraFloorGibIds = new List<GibID>();
					extraFloorGibIds.Add(GibID.FloorGib18);
				}

				// The blob carries only this creature. It is imported before the starting weapon
				// is created and the creature instantiated, so the database holds the struct when
				// those calls run.
				NetworkedRoomStructBlob networkedRoomStructBlob = new NetworkedRoomStructBlob(game.dungeonRoom.CurrentDungeonRoomStruct);

				CreatureStruct creatureStruct = new CreatureStruct(
					game.currentGameStruct,				// GameStruct
					creaturePrefab,						// CreaturePrefab
					creaturePrefab.CreatureBody,		// CreatureBody
					creaturePrefab.characterClass,		// CharacterClass
					Vector2.zero,						// spawnPosition
					position,							// startingCenterPoint
					uint.MaxValue,						// seed
					extraFloorGibIds,					// extraFloorGibIDs
					Vector2.zero,                       // lastPostHitCenterPointMovement
					true,								// leadEnemy
					0,									// controlIndex
					0,									// currentVesselsToSpawnIn
					0,                                  // humanPlayerContributionCount
					1,									// level
					game.cheat_forceElites.isEnabled,	// forceElite
					NetID.zero,							// lastHitNetID
					0,									// lastHitControlIndex
					db.faction_dark,					// factionStruct
					false,								// doNotApplySpookedByYouEarly
					CreatureSpawnType.Regular			// spawnType
				);
					
				networkedRoomStructBlob.creatureStructs.Add(creatureStruct);
					
				netIDDatabase.ImportRoomBlob(networkedRoomStructBlob);

				creatureStruct.CreateInsertAndEquipStartingWeaponStruct(game.seedFactory_generic, NetID.zero);
				Creature.InstantiateCreature(creatureStruct, game.seedFactory_generic, game.dungeonRoom.allowAI);
				game.currentGameStruct.CurrentDungeonRoomStruct.journal_enemiesSpawned++;
			}
			return true;
		}
	}
}
