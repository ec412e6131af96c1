/*
 * Builds the layout and contents of a generic filler room into a networked room blob.
 * _PopulateStructsWithStuff grows a random grid of cells until there are enough spawnable ones. It
 * then adds corridors, doors and an optional locked kitten area. After that it draws cells from
 * the spawnable list for the waypoint, cache, enemies, chests, pedestals and NPCs, while
 * collecting reserved rows, reserved columns and banned cells that the final trap pass consults.
 * CreateMainEnemyStruct chooses each enemy's prefab, body, elite state and key drops, sharing
 * counters with the caller through ref parameters. Layout and enemy rolls draw from the
 * room-creation seed factory and loot rolls from the item-rolling one, so reordering calls changes
 * the generated room.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomProfile_GenericFillerRoom : DungeonRoomProfile
	{
		/// <summary>
		/// Scratch buffer of 25 cells that BanVectorsAroundVector overwrites on every call, so no
		/// array is allocated per call; _PopulateStructsWithStuff creates it before the first use.
		/// </summary>
		Vector2[] vectorsToBan;

		public override DungeonRoomProfile AdjacentRoomProfile_East { get { return db.dungeonRoomProfile_generic; } }
		/// <summary>
		/// The localized room title has its "[number]" token replaced with the current room number,
		/// so room 12 shows the template text with 12 in that spot.
		/// </summary>
		public override string RoomProfileName { get { return New.StringBuilder(GetString("DungeonRoom_RoomX")).Replace("[number]", (int)game.dungeonRoom.CurrentDungeonRoomStruct.RoomNumber).ToString(); } }
		/// <summary>
		/// Read once into a local by _PopulateStructsWithStuff and decremented by
		/// CreateMainEnemyStruct, so exactly one enemy, the first one created, carries a yellow
		/// key.
		/// </summary>
		public override byte TotalKeysForEnemiesToDrop { get { return 1; } }

		/// <summary>
		/// Marks the cell plus the three cells in each of the eight compass and diagonal
		/// directions, 25 cells in all, so that elemental spinner traps are not placed on or near
		/// doors, chests and other placed objects.
		/// </summary>
		void BanVectorsAroundVector(Vector2 vector, HashSet<Vector2> hashSet)
		{
			vectorsToBan[0] = vector;
			vectorsToBan[1] = vector.Plus(0f, 1f);
			vectorsToBan[2] = vector.Plus(0f, 2f);
			vectorsToBan[3] = vector.Plus(0f, 3f);
			vectorsToBan[4] = vector.Plus(1f, 1f);
			vectorsToBan[5] = vector.Plus(2f, 2f);
			vectorsToBan[6] = vector.Plus(3f, 3f);
			vectorsToBan[7] = vector.PlusX(1f);
			vectorsToBan[8] = vector.PlusX(2f);
			vectorsToBan[9] = vector.PlusX(3f);
			vectorsToBan[10] = vector.Plus(1f, -1f);
			vectorsToBan[11] = vector.Plus(2f, -2f);
			vectorsToBan[12] = vector.Plus(3f, -3f);
			vectorsToBan[13] = vector.PlusY(-1f);
			vectorsToBan[14] = vector.PlusY(-2f);
			vectorsToBan[15] = vector.PlusY(-3f);
			vectorsToBan[16] = vector.Plus(-1f, -1f);
			vectorsToBan[17] = vector.Plus(-2f, -2f);
			vectorsToBan[18] = vector.Plus(-3f, -3f);
			vectorsToBan[19] = vector.PlusX(-1f);
			vectorsToBan[20] = vector.PlusX(-2f);
			vectorsToBan[21] = vector.PlusX(-3f);
			vectorsToBan[22] = vector.Plus(-1f, 1f);
			vectorsToBan[23] = vector.Plus(-2f, 2f);
			vectorsToBan[24] = vector.Plus(-3f, 3f);
			// Cells already in the set are skipped, so overlapping bans from neighbouring objects
			// are harmless.
			foreach (Vector2 v in vectorsToBan)
			{
				if (hashSet.Contains(v) == false)
				{
					hashSet.Add(v);
				}
			}
		}

		/// <summary>
		/// Adds one to four enemies for a single spawn cell to the blob and reports the count
		/// through totalMobsCreated. The ref counters for half-fill alternation, elites spawned,
		/// yellow keys and white keys persist across calls, so the order of calls decides which
		/// enemy gets a key or an elite slot.
		/// </summary>
		void CreateMainEnemyStruct(CreaturePrefab halfFillCreaturePrefab, CreaturePrefab wholeFillCreaturePrefab, bool allowPairsIfNeeded, Vector2 spawnVector, bool canBeEliteIfNeeded, List<CreaturePrefab> possiblePrefabs_meleeOrRangedOnly, ref bool doHalfFillCreaturePrefab, SeedFactory sf_roomCreation, List<CreaturePrefab> creaturePrefabPoolForRequiredElement, DungeonRoomStruct roomStruct, ref int totalElitesSpawned, DungeonRoomParams roomParams, int lastDigitOfRoomNumber, ref byte totalKeysForEnemiesToDrop, ref byte whiteKeysRequired, GameStruct gameStruct, NetworkedRoomStructBlob blob, CreatureAIOverride aiOverride, bool faceWest, bool isGuardingKitten, out int totalMobsCreated, float roomTiltedAngle)
		{
			SeedFactory sf = sf_roomCreation;
			CreaturePrefab creaturePrefab;
			// Prefab precedence is: cheat, then the half-fill prefab on alternate turns, then the
			// whole-fill prefab, then the melee or ranged pool, then the element pool, then a
			// random dark creature.
			if (game.cheat_forceEnemy.isEnabled)
			{
				creaturePrefab = game.cheat_forceEnemy.creaturePrefab;
			}
			else if (halfFillCreaturePrefab && doHalfFillCreaturePrefab)
			{
				doHalfFillCreaturePrefab = false;
				creaturePrefab = halfFillCreaturePrefab;
			}
			else if (wholeFillCreaturePrefab)
			{
				creaturePrefab = wholeFillCreaturePrefab;
			}
			else if (possiblePrefabs_meleeOrRangedOnly != null && possiblePrefabs_meleeOrRangedOnly.Count > 0)
			{
				creaturePrefab = possiblePrefabs_meleeOrRangedOnly[sf.GetRandomInt(0, possiblePrefabs_meleeOrRangedOnly.Count)];
			}
			else if (creaturePrefabPoolForRequiredElement != null && creaturePrefabPoolForRequiredElement.Count > 0)
			{
				creaturePrefab = creaturePrefabPoolForRequiredElement[sf.GetRandomInt(0, creaturePrefabPoolForRequiredElement.Count)];
			}
			else
			{
				creaturePrefab = db2.GetRandomDarkCreaturePrefab(sf, roomParams.roomNumber);
				// Only this fallback branch re-arms the half-fill flag. With no melee, ranged or
				// element pool, the half-fill prefab alternates with random dark creatures: call 1
				// uses it, call 2 is random, call 3 uses it again. With such a pool, the flag
				// stays false after the first call.
				doHalfFillCreaturePrefab = true;
			}

			bool isElite = false;
			if (game.cheat_forceElites.isEnabled)
			{
				isElite = true;
			}
			else if (canBeEliteIfNeeded)
			{
				// With the many-elites modifier, the first two elites are guaranteed and later
				// ones need a 33 roll. Otherwise the room number must allow elites and a 10 roll
				// must pass.
				if (roomStruct.HasModifier_ManyElites)
				{
					isElite = totalElitesSpawned < 2 || sf.LuckyRoll(33);
				}
				else
				{
					isElite = Spreadsheet.ElitesAreAllowedForRoom(roomParams.roomNumber) && sf.LuckyRoll(10);
				}
			}

			List<GibID> extraGibIDs = null;
			if (isElite)
			{
				totalElitesSpawned++;
				if (extraGibIDs == null)
				{
					extraGibIDs = new List<GibID>();
				}
				// The attack-power orb stays in the shared gib list, so every creature produced by
				// this call, including its pair partners, drops one.
				extraGibIDs.Add(GibID.EliteOrb_AttackPower);
			}

			// The pairs modifier applies only to callers that allow pairs; the kitten guards pass
			// false.
			bool allowPairDueToModifier = allowPairsIfNeeded && roomStruct.HasModifier_MobsSpawnInPairs;
			int totalCreatures = allowPairDueToModifier ? 2 : 1;
			CreatureBody creatureBody = creaturePrefab.CreatureBody;
			InventoryItemID forcedWeaponID = roomStruct.Modifier_ForceWeaponID;
			// charClass is taken from the final prefab, after any forced-weapon swap below, so a
			// swapped prefab brings its own class and enemy type.
			CharacterClass charClass;
			// Suicidal prefabs always keep their own body. For the others, random bodies or a
			// forced weapon scramble the body, and otherwise a room sequence may swap in its
			// special dark body.
			if (creaturePrefab.IsSuicidal == false)
			{
				if (roomStruct.HasModifier_RandomBodies)
				{
					creatureBody = db.GetRandomCreatureBodyForEnemyScramble(sf);
				}
				else if (forcedWeaponID != InventoryItemID.Null)
				{
					creatureBody = db.GetRandomCreatureBodyForEnemyScramble(sf);
				}
				else
				{
					DungeonRoomSequence roomSequence = roomParams.roomSequence;
					if (roomSequence && roomSequence.specialDarkCreatureBodyPrefab)
					{
						// The chance rises with the last digit of the room number and resets every
						// five rooms. For example, room 23 gives digit 3 and 60, room 28 gives 8
						// and 60, and digits 0 and 5 give no chance.
						int bodyChance = 0;
						if (lastDigitOfRoomNumber == 1 || lastDigitOfRoomNumber == 6)
						{
							bodyChance = 20;
						}
						else if (lastDigitOfRoomNumber == 2 || lastDigitOfRoomNumber == 7)
						{
							bodyChance = 40;
						}
						else if (lastDigitOfRoomNumber == 3 || lastDigitOfRoomNumber == 8)
						{
							bodyChance = 60;
						}
						else if (lastDigitOfRoomNumber == 4 || lastDigitOfRoomNumber == 9)
						{
							bodyChance = 80;
						}
						if (bodyChance > 0 && sf.GetRandomInt(0, 101) < bodyChance)
						{
							creatureBody = roomSequence.specialDarkCreatureBodyPrefab;
						}
					}
				}
			}

			charClass = creaturePrefab.characterClass;
			// The forced weapon replaces the prefab with a random main enemy whose starting weapon
			// matches, while keeping the body rolled above. The bloat keeps its own prefab.
			if (forcedWeaponID != InventoryItemID.Null && creaturePrefab.id != CreaturePrefabID.Enemy_Bloat)
			{
				List<CreaturePrefab> nonAllocCreaturePrefabs = game.nonAllocCreaturePrefabs;
				nonAllocCreaturePrefabs.Clear();
				foreach (CreaturePrefab cp in db.creaturePrefabs)
				{
					if (cp.isMainEnemy && cp.characterClass.startingWeapon.itemID == forcedWeaponID)
					{
						nonAllocCreaturePrefabs.Add(cp);
					}
				}
				int count = nonAllocCreaturePrefabs.Count;
				if (count > 0)
				{
					creaturePrefab = nonAllocCreaturePrefabs[sf.GetRandomInt(0, count)];
					charClass = creaturePrefab.characterClass;
				}
				else
				{
					// With no matching prefab, nothing is added, the caller is told zero creatures
					// were made, and any keys stay unspent for later calls.
					totalMobsCreated = 0;
					Debug.LogError("ERROR: game.nonAllocCreaturePrefabs.Count is 0");
					return;
				}
			}

			// This doubles on top of the modifier pair, so one call can make 4 creatures when both
			// apply.
			if (gameStruct.EnemyShouldSpawnInPairs(charClass.enemyType))
			{
				totalCreatures *= 2;
			}
			for (int i = 0; i < totalCreatures; i++)
			{
				// The yellow key quota is spent before any white keys, one key per creature. A
				// white key also makes that creature elite, and isElite is not reset, so the
				// creatures after it in this call are elite too.
				if (totalKeysForEnemiesToDrop > 0)
				{
					if (extraGibIDs == null)
					{
						extraGibIDs = new List<GibID>();
					}
					extraGibIDs.Add(GibID.Key_Yellow);
					totalKeysForEnemiesToDrop--;
				}
				else if (whiteKeysRequired > 0)
				{
					if (extraGibIDs == null)
					{
						extraGibIDs = new List<GibID>();
					}
					extraGibIDs.Add(GibID.Key_White);
					whiteKeysRequired--;
					isElite = true;
				}
				Vector2 spawnVector2 = spawnVector;
				if (allowPairDueToModifier)
				{
					// With the modifier pair, the first creature shifts 0.25 left and every later
					// one 0.25 right.
					spawnVector2.x += i == 0 ? -0.25f : 0.25f;
				}
				Vector2 worldPos = ConvertSpawnVectorToTiltedWorldPosition(spawnVector, roomTiltedAngle);

				// Only the first creature of a call counts as Regular; the duplicates made by
				// pairing are tagged Extra.
				CreatureSpawnType by = i == 0 ? CreatureSpawnType.Regular : CreatureSpawnType.Extra;
				CreatureStruct creatureStruct = new CreatureStruct(gameStruct, creaturePrefab, creatureBody, charClass, spawnVector2, worldPos, uint.MaxValue, extraGibIDs, Vector2.zero, faceWest, 0u, 0u, 0u, gameStruct.roomNumberEnemiesLastLeveledUpIn, isElite, NetID.zero, 0u, db.faction_dark, false, by);
				creatureStruct.aiOverride = aiOverride;
				creatureStruct.isGuardingKitten = isGuardingKitten;
				blob.creatureStructs.Add(creatureStruct);

				// The key gibs are stripped after each creature, so the next one does not inherit
				// a key. The elite orb gib stays for every creature from this call.
				if (extraGibIDs != null)
				{
					while (extraGibIDs.Contains(GibID.Key_Yellow))
					{
						extraGibIDs.Remove(GibID.Key_Yellow);
					}
					while (extraGibIDs.Contains(GibID.Key_White))
					{
						extraGibIDs.Remove(GibID.Key_White);
					}
				}
			}

			// This equals totalCreatures even when fewer keys or elites were handed out.
			totalMobsCreated = totalCreatures;
		}

		/// <summary>
		/// Converts a grid cell to world space and rotates it by the room tilt when the angle is
		/// non-zero; an untilted room returns the plain conversion.
		/// </summary>
		Vector2 ConvertSpawnVectorToTiltedWorldPosition(Vector2 spawnVector, float roomTiltedAngle)
		{
			Vector2 worldPos = SpawnVector.ToWorldPosition(spawnVector);
			if (roomTiltedAngle != 0f)
			{
				return game.dungeonRoom.GetWorldPositionWithTiltApplied(worldPos, roomTiltedAngle);
			}
			return worldPos;
		}

		/// <summary>
		/// Fills the blob with the room's cells, objects and creatures, then imports it into the
		/// NetID database and equips every creature. Steps that remove cells from spawnableVectors
		/// or add to the reserved and banned sets must run before the trap pass that reads them.
		/// </summary>
		protected override void _PopulateStructsWithStuff(GameStruct gameStruct, NetworkedRoomStructBlob blob, DungeonRoomParams roomParams)
		{
			// BanVectorsAroundVector writes indexes 0 to 24, so the buffer must hold 25 cells.
			if (vectorsToBan == null || vectorsToBan.Length == 0)
			{
				vectorsToBan = new Vector2[25];
			}

			DungeonRoomSegment roomSegment = roomParams.dungeonRoomSegmentID.DungeonRoomSegment();
			bool isSafeRoom = roomParams.isSafeRoom;
			bool isRegularRoom = !isSafeRoom;
			ushort roomNum = roomParams.roomNumber;

			int lastDigitOfRoomNumber = roomNum % 10;
			bool forceLockedArea = game.cheat_forceLockedArea.isEnabled;
			// Despite its name, this is true for every room after room 1, and later it gates
			// dangerous trap groups.
			bool visitedRoomNumber5 = false;
			if (roomNum > 1)
			{
				visitedRoomNumber5 = true;
				// Rooms 5, 10, 15 and so on up to 45 always get a locked area; room 50 does not,
				// because it is above 45.
				if (lastDigitOfRoomNumber == 5 || lastDigitOfRoomNumber == 0)
				{
					if (roomNum <= 45)
					{
						forceLockedArea = true;
					}
				}
			}

			NetIDDatabase nidb = gameStruct.netIDDatabase;
			Dictionary<NetID, PlayerStruct> playerStructs = nidb.playerStructs;
			DungeonRoomStruct roomStruct = blob.roomStruct;
			SeedFactory sf = gameStruct.seedFactory_roomCreation;
			// Without an initialised seed nothing is generated, and the blob is left as it came
			// in.
			if (sf.hasBeenInitialised == false)
			{
				Debug.LogError("ERROR: gameStruct.seedFactory_roomCreation has not been initialised.");
				return;
			}
			// Room modifiers must be rolled before any HasModifier or Modifier value is read
			// below.
			RoomModifier.PopulateRandomRoomModifiersForRoom(roomStruct, sf, roomNum, forceLockedArea);

			Dictionary<Vector2, Vector2> vectorCoordinates = roomStruct.wallVectors;
			Vector2 spawnVector = Vector2.zero;
			// The random walk starts from the origin cell, which is registered as a room cell
			// first.
			vectorCoordinates.Add(spawnVector, spawnVector);
			HashSet<Vector2> vectorsToBanForTraps = new HashSet<Vector2>();
			HashSet<int> trapFreeWallRows = new HashSet<int>();

			int amountOfMainChestsToSpawn = 0;
			// One of the two flags is always true, so the base count is one main chest, and room 1
			// then drops it to zero.
			if (isSafeRoom | isRegularRoom)
			{
				amountOfMainChestsToSpawn++;
			}
			int forcedMonsterDensity = roomStruct.Modifier_ForceMonsterDensity;
			if (roomNum == 1)
			{
				amountOfMainChestsToSpawn = 0;
			}
			if (roomNum >= 20 || forcedMonsterDensity >= 20)
			{
				amountOfMainChestsToSpawn++;
			}
			if (roomNum >= 30 || forcedMonsterDensity >= 30)
			{
				amountOfMainChestsToSpawn++;
			}
			if (roomStruct.HasModifier_ExtraChests)
			{
				amountOfMainChestsToSpawn += 2 * playerStructs.Count;
			}

			int totalChestFindCoreAttrs = 0;
			foreach (KeyValuePair<NetID, PlayerStruct> kvp in playerStructs)
			{
				PlayerStruct playerStruct = kvp.Value;
				totalChestFindCoreAttrs += playerStruct.CreatureStruct.AlterantTracker.coreAttribute_chestFind.amount;
			}
			if (totalChestFindCoreAttrs > 0)
			{
				if (totalChestFindCoreAttrs == 1)
				{
					amountOfMainChestsToSpawn++;
				}
				else
				{
					// Several chest-find points among the party add a random 1 to that total. For
					// example, 3 points add 1, 2 or 3 chests.
					amountOfMainChestsToSpawn += gameStruct.seedFactory_itemRolling.GetRandomInt(1, totalChestFindCoreAttrs + 1);
				}
			}

			if (amountOfMainChestsToSpawn > 0)
			{
				if (gameStruct.seedFactory_itemRolling.LuckyRoll(gameStruct.AverageLuckForParty))
				{
					amountOfMainChestsToSpawn++;
				}
				// The count becomes per player. For example, room 25 with one chest-find point and
				// two players: 1 + 1 (room at least 20) + 1 (chest find) = 3; a lucky roll makes
				// 4; times 2 players gives 8 chests.
				amountOfMainChestsToSpawn *= playerStructs.Count;
			}

			int amountOfSimpleCreaturesToSpawn = game.cheat_monsterDensity.isEnabled ? game.cheat_monsterDensity.density : roomParams.totalEnemies;
			if (forcedMonsterDensity > 0)
			{
				amountOfSimpleCreaturesToSpawn = forcedMonsterDensity;
			}

			// Only used to size the room, giving headroom so placements have spare cells; 6
			// enemies need at least 9 cells.
			int totalEnemies = Mathf.FloorToInt(amountOfSimpleCreaturesToSpawn * 1.5f);
			int amountOfExitsToSpawn = 1;
			int amountOfKeysToSpawn = 2;

			// Waypoint spawn chance
			int amountOfWaypointsToSpawn = 1;
			// A room segment that disables random waypoints, or the no-waypoint modifier, removes
			// the waypoint.
			if (roomSegment && roomSegment.CreateRandomWaypoint == false)
			{
				amountOfWaypointsToSpawn = 0;
			}
			else if (roomStruct.HasModifier_NoWaypoint)
			{
				amountOfWaypointsToSpawn = 0;
			}

			// Demo caches of goodness
			int amountOfDemoCachesToSpawn = 0;
			if (roomNum >= 3)
			{
				amountOfDemoCachesToSpawn = 1;
			}

			int amountOfTrophiesToSpawn = 0;
			if (isSafeRoom)
			{
				amountOfTrophiesToSpawn = 1;
			}

			// Pedestal
			int amountOfPedestalsToSpawn = 0;
			if (forceLockedArea == false && roomNum >= 3)
			{
				if (lastDigitOfRoomNumber == 0 || lastDigitOfRoomNumber == 5)
				{
					amountOfPedestalsToSpawn++;
				}
				// Starts from party luck and adds 20 for each earlier room, back to room 3, that
				// has no pedestal, stopping at the first one that does; chance is capped at 100.
				// For example, luck 10 in room 7, with rooms 6 and 5 empty and room 4 holding a
				// pedestal, gives 50.
				byte pedestalChance = gameStruct.AverageLuckForParty;

				ushort roomNumberToTry = (ushort)(roomNum - 1);
				while (roomNumberToTry >= 3)
				{
					DungeonRoomStruct roomStructToTry = nidb.GetDungeonRoomStructWithRoomNumber(roomNumberToTry);
					bool doneTrying = false;
					if (roomStructToTry != null && nidb.DungeonRoomObjectExistsInRoom(roomStructToTry.netID, DungeonRoomObjectID.Pedestal))
					{
						doneTrying = true;
					}
					if (doneTrying)
					{
						break;
					}
					else
					{
						pedestalChance += 20;
						if (pedestalChance > 100)
						{
							pedestalChance = 100;
							break;
						}
					}
					roomNumberToTry--;
				}

				if (gameStruct.seedFactory_itemRolling.LuckyRoll(pedestalChance))
				{
					amountOfPedestalsToSpawn++;
				}
			}

			// Npc demo guard
			List<CreaturePrefab> npcsToCreateFirstFloor;
			int amountOfNpcsToSpawnFirstFloor;
			// The demo build places a guard NPC in room 3 only.
			if (app.isDemo && roomNum == 3)
			{
				npcsToCreateFirstFloor = new List<CreaturePrefab>();
				CreaturePrefab cp = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_Guard);
				npcsToCreateFirstFloor.Add(cp);
				amountOfNpcsToSpawnFirstFloor = npcsToCreateFirstFloor.Count;
			}
			else
			{
				npcsToCreateFirstFloor = null;
				amountOfNpcsToSpawnFirstFloor = 0;
			}

			// Despite its name, this counts every placement plus the 1.5-times enemy headroom, and
			// one extra cell for a locked area.
			int totalNonEnemyCreatures = totalEnemies + amountOfWaypointsToSpawn + amountOfExitsToSpawn + amountOfMainChestsToSpawn + amountOfKeysToSpawn + amountOfPedestalsToSpawn + amountOfDemoCachesToSpawn + amountOfNpcsToSpawnFirstFloor + amountOfTrophiesToSpawn;
			if (forceLockedArea)
			{
				totalNonEnemyCreatures += 1;
			}

			// The room never has fewer than 10 spawnable cells.
			int totalEnemiesNonEnemyCreaturesAndWalls = Mathf.Max(totalNonEnemyCreatures, 10);

			List<Vector2> spawnableVectors = blob.roomStruct.spawnableVectors;
			DungeonRoomSkin skin = db.GetRandomDungeonRoomSkin(gameStruct.seedFactory_roomCreation);
			blob.roomStruct.randomRoomSkinIDOverride = skin.id;

			// The loop repeats until the spawnable count reaches the target. A safe room is
			// rebuilt as a straight row, while a regular room takes ten more random-walk steps per
			// pass.
			while (spawnableVectors.Count < totalEnemiesNonEnemyCreaturesAndWalls)
			{
				if (isSafeRoom)
				{
					// This rebuilds from scratch, including clearing the origin cell: one row of
					// cells along y = 0, each with a second cell at y = 1.
					spawnableVectors.Clear();
					vectorCoordinates.Clear();
					for (int i = 0; i < totalEnemiesNonEnemyCreaturesAndWalls; i++)
					{
						Vector2 v = new Vector2(i, 0f);
						spawnableVectors.Add(v);
						vectorCoordinates.Add(v, v);
						Vector2 v2 = v.PlusY(1f);
						vectorCoordinates.Add(v2, v2);
					}
				}
				else
				{
					for (int i = 0; i < 10; i++)
					{
						// Each step moves one cell in a random cardinal direction. Revisited cells
						// are not added twice, so one pass can add fewer than ten cells.
						switch (sf.GetRandomInt(0, 4))
						{
							case 0: spawnVector = spawnVector.PlusY(1f); break;
							case 1: spawnVector = spawnVector.PlusX(1f); break;
							case 2: spawnVector = spawnVector.PlusY(-1f); break;
							case 3: spawnVector = spawnVector.PlusX(-1f); break;
						}
						if (vectorCoordinates.ContainsKey(spawnVector) == false)
						{
							vectorCoordinates.Add(spawnVector, spawnVector);
						}
					}
					blob.roomStruct.RecalculateSpawnableVectors();
				}
			}

			HashSet<int> reservedColumns = new HashSet<int>();
			HashSet<int> reservedRows = new HashSet<int>();
			blob.roomStruct.SetLeftmostAndRightmostSpawnableVectors(reservedColumns, reservedRows);

			// Carving changes which cells are spawnable, so the spawnable list and the extreme
			// vectors are recomputed after it.
			if (roomSegment && roomSegment.Carves)
			{
				roomSegment.CarveRoomStruct(blob.roomStruct, sf);
				blob.roomStruct.RecalculateSpawnableVectors();
				blob.roomStruct.SetLeftmostAndRightmostSpawnableVectors(reservedColumns, reservedRows);
			}

			List<Vector2> doorVectorsToBeCreated = new List<Vector2>();
			// The west corridor sits three cells left of the leftmost spawnable cell, and the
			// three cells between them become door cells.
			Vector2 corridorStructVectorWest = blob.roomStruct.leftmostSpawnableVector + new Vector2(-3f, 0f);
			bool createWestCorridorAndDoor = true;
			if (roomSegment && roomSegment.CreateWestCorridor == false)
			{
				createWestCorridorAndDoor = false;
			}
			if (createWestCorridorAndDoor)
			{
				for (int i = 1, count = 3; i <= count; i++)
				{
					// These cells are added to vectorCoordinates only at the very end, after the
					// trap pass, so traps are never placed on them.
					doorVectorsToBeCreated.Add(blob.roomStruct.leftmostSpawnableVector.PlusX(-i));
				}
				CorridorStruct corrStruct = new CorridorStruct(DungeonRoomObjectID.CorridorWest, corridorStructVectorWest);
				corrStruct.AssignNewNetID(nidb, NetIDType.Master);
				blob.objectStructs.Add(corrStruct);
			}
			// Traps are never placed on the row of the entry and exit, even when the west corridor
			// is skipped.
			trapFreeWallRows.Add((int)blob.roomStruct.leftmostSpawnableVector.y);

			if (createWestCorridorAndDoor)
			{
				DungeonRoomObjectStruct_Door westDoorStruct = new DungeonRoomObjectStruct_Door(corridorStructVectorWest.PlusX(2f));
				westDoorStruct.doorState = DoorState.Open;
				blob.objectStructs.Add(westDoorStruct);
			}

			// The east corridor is placed two cells right of the rightmost spawnable cell, and its
			// door one cell back from there.
			blob.roomStruct.rightmostSpawnableVector = blob.roomStruct.rightmostSpawnableVector + new Vector2(1f, 0f);
			blob.roomStruct.rightmostSpawnableVector = blob.roomStruct.rightmostSpawnableVector + new Vector2(1f, 0f);
			CorridorStruct corrStructEast = new CorridorStruct(DungeonRoomObjectID.CorridorEast, blob.roomStruct.rightmostSpawnableVector);
			corrStructEast.AssignNewNetID(nidb, NetIDType.Master);
			blob.objectStructs.Add(corrStructEast);

			Vector2 doorStructVectorEast = blob.roomStruct.rightmostSpawnableVector.PlusX(-1f);
			DungeonRoomObjectStruct_Door eastDoorStruct = new DungeonRoomObjectStruct_Door(doorStructVectorEast);
			blob.objectStructs.Add(eastDoorStruct);
			trapFreeWallRows.Add((int)blob.roomStruct.rightmostSpawnableVector.y);
			BanVectorsAroundVector(doorStructVectorEast, vectorsToBanForTraps);

			// Locked Area
			List<Vector2> kittenGuardVectorsToSpawn = new List<Vector2>();
			byte lockedAreaCount = 0;
			if (forceLockedArea)
			{
				// Only one locked area is made per room.
				int totalLockedAreas = 1;
				for (int iLockedArea = 0; iLockedArea < totalLockedAreas; iLockedArea++)
				{
					List<Vector2> possibleVectors = new List<Vector2>();
					foreach (Vector2 spawnableVector in spawnableVectors)
					{
						// A candidate needs four free cells to its right on its own row and three
						// free cells on the rows at y+1 and y-1, leaving room for the chamber.
						if (vectorCoordinates.ContainsKey(spawnableVector.PlusX(1f)) == false
							&& vectorCoordinates.ContainsKey(spawnableVector.PlusX(2f)) == false
							&& vectorCoordinates.ContainsKey(spawnableVector.PlusX(3f)) == false
							&& vectorCoordinates.ContainsKey(spawnableVector.PlusX(4f)) == false
							&& vectorCoordinates.ContainsKey(spawnableVector.Plus(1f, 1f)) == false
							&& vectorCoordinates.ContainsKey(spawnableVector.Plus(2f, 1f)) == false
							&& vectorCoordinates.ContainsKey(spawnableVector.Plus(3f, 1f)) == false
							&& vectorCoordinates.ContainsKey(spawnableVector.Plus(1f, -1f)) == false
							&& vectorCoordinates.ContainsKey(spawnableVector.Plus(2f, -1f)) == false
							&& vectorCoordinates.ContainsKey(spawnableVector.Plus(3f, -1f)) == false)
						{
							possibleVectors.Add(spawnableVector);
						}
					}
					if (possibleVectors.Count == 0)
					{
						// Fallback when no cell fits: it finds the cell with the greatest y, adds
						// the two cells at y+1 and y+2 past it, and uses the second one as the
						// chamber's left cell.
						Vector2 newBottomMostVector = new Vector2(int.MinValue, int.MinValue);
						foreach (KeyValuePair<Vector2, Vector2> kvp in vectorCoordinates)
						{
							Vector2 vector = kvp.Value;
							if (vector.y > newBottomMostVector.y)
							{
								newBottomMostVector = vector;
							}
						}
						Vector2 v = newBottomMostVector.PlusY(1f);
						vectorCoordinates.Add(v, v);
						v = newBottomMostVector.PlusY(2f);
						vectorCoordinates.Add(v, v);
						possibleVectors.Add(v);
					}
					if (possibleVectors.Count > 0)
					{
						lockedAreaCount++;
						LockedAreaProfile lafToUse;
						if (game.cheat_forceLockedArea.isEnabled)
						{
							lafToUse = db.GetLockedAreaProfile(game.cheat_forceLockedArea.lockedAreaID);
						}
						else
						{
							lafToUse = db.GetRandomLockedAreaProfile(sf, gameStruct);
						}

						if (lafToUse)
						{
							// The chamber runs left to right: left cell, door cell at +1, right
							// cell at +2 where a guard later spawns, and the kitten at +3; the
							// effect container sits at +2.5.
							int randomIndex = sf.GetRandomInt(0, possibleVectors.Count);
							Vector2 laVectorLeft = possibleVectors[randomIndex];
							spawnableVectors.Remove(laVectorLeft);

							Vector2 laVectorMid = laVectorLeft.PlusX(1f);
							vectorCoordinates.Add(laVectorMid, laVectorMid);
							Vector2 laVectorRight = laVectorLeft.PlusX(2f);
							vectorCoordinates.Add(laVectorRight, laVectorRight);

							Vector2 laVectorDoor = laVectorLeft.PlusX(3f);
							vectorCoordinates.Add(laVectorDoor, laVectorDoor);

							reservedColumns.Add((int)laVectorLeft.x);
							reservedRows.Add((int)laVectorLeft.y);
							BanVectorsAroundVector(laVectorLeft, vectorsToBanForTraps);
							BanVectorsAroundVector(laVectorMid, vectorsToBanForTraps);
							BanVectorsAroundVector(laVectorRight, vectorsToBanForTraps);
							BanVectorsAroundVector(laVectorDoor, vectorsToBanForTraps);

							Vector2 laDoorVector = laVectorLeft.PlusX(1f);
							DungeonRoomObjectStruct_Door laDoor = new DungeonRoomObjectStruct_Door(laDoorVector);
							laDoor.doorType = DoorType.Special;
							blob.objectStructs.Add(laDoor);
							trapFreeWallRows.Add((int)laDoorVector.y);
							BanVectorsAroundVector(laDoorVector, vectorsToBanForTraps);

							Vector2 laMainObjectVector = laVectorLeft.PlusX(3f);
							CreaturePrefab cp = db.GetCreaturePrefabByID(CreaturePrefabID.LockedAreaKitten);
							CreatureStruct cs = new CreatureStruct(gameStruct, cp, cp.CreatureBody, cp.characterClass, laMainObjectVector, SpawnVector.ToWorldPosition(laMainObjectVector), uint.MaxValue, null, Vector2.zero, true, 0u, 0u, 0u, 1, false, NetID.zero, 0u, db.faction_light, false, CreatureSpawnType.Regular);
							cs.kittenStyle = lafToUse.kittenStyle;
							cs.blessingIDToGrant = lafToUse.blessingID;
							cs.tagID = TagID.LockedAreaKitten;
							cs.throatMode = ThroatMode.KittenDistressedLocked;

							KittenShelfStruct[] kittenShelfStructs = gameStruct.kittenShelfStructs;
							// The granted blessing goes into the first empty slot of the nine
							// kitten shelves. If all nine are taken, no shelf change is recorded.
							for (sbyte cnt = 0; cnt < 9; cnt++)
							{
								KittenShelfStruct kittenShelfStruct = kittenShelfStructs[cnt];
								if (kittenShelfStruct.blessingID == BlessingID.Null)
								{
									kittenShelfStruct.blessingID = cs.blessingIDToGrant;
									kittenShelfStruct.leftToRightIndex = cnt;
									blob.kittenShelfStructChanges.Add(kittenShelfStruct);
									break;
								}
							}
							blob.creatureStructs.Add(cs);

							DungeonRoomObjectID laContainerID = lafToUse.dungeonRoomObjectEffectContainerID;
							if (laContainerID != DungeonRoomObjectID.Null)
							{
								DungeonRoomObjectStruct laContainerStruct = new DungeonRoomObjectStruct(laContainerID, laVectorLeft.PlusX(2.5f));
								blob.objectStructs.Add(laContainerStruct);
							}

							kittenGuardVectorsToSpawn.Add(laVectorRight);
							blob.roomStruct.isKittenChamber = true;

							// Recorded in the game-wide list of blessings that have been spawned.
							gameStruct.spawnedBlessings.Add(lafToUse.blessingID);
						}
					}
				}
			}

			if (amountOfWaypointsToSpawn > 0)
			{
				// Each placement takes a random spawnable cell and removes it, so no two placed
				// things share a cell. It also reserves that cell's row and column, and bans
				// spinner traps around it.
				int randomIndex = sf.GetRandomInt(0, spawnableVectors.Count);
				Vector2 v = spawnableVectors[randomIndex];
				spawnableVectors.Remove(v);

				WaypointStruct savedWaypointStruct = nidb.GetWaypointStructForRoomNumber(0);
				// The new waypoint carries the netID of the waypoint struct stored for room number
				// 0.
				WaypointStruct wpStruct = new WaypointStruct(DungeonRoomObjectID.Waypoint, v, savedWaypointStruct.netID);
				wpStruct.AssignNewNetID(nidb, NetIDType.Master);
				blob.objectStructs.Add(wpStruct);
				reservedColumns.Add((int)v.x);
				reservedRows.Add((int)v.y);
				BanVectorsAroundVector(v, vectorsToBanForTraps);
			}

			if (amountOfDemoCachesToSpawn > 0)
			{
				int randomIndex = sf.GetRandomInt(0, spawnableVectors.Count);
				Vector2 v = spawnableVectors[randomIndex];
				spawnableVectors.Remove(v);
				DungeonRoomObjectStruct drObjSt = new DungeonRoomObjectStruct(DungeonRoomObjectID.DemoCache, v);
				blob.objectStructs.Add(drObjSt);
				reservedColumns.Add((int)v.x);
				reservedRows.Add((int)v.y);
				BanVectorsAroundVector(v, vectorsToBanForTraps);
			}

			byte totalKeysForEnemiesToDrop = TotalKeysForEnemiesToDrop;
			int totalElitesSpawned = 0;

			bool doHalfFillCreaturePrefab = true;
			CreaturePrefab halfFillCreaturePrefab = null;
			CreaturePrefab wholeFillCreaturePrefab = null;
			// A half-fill modifier takes priority; the whole-fill prefab is looked up only when no
			// half-fill is set.
			CreaturePrefabID halfFillID = roomStruct.Modifier_FillHalfRoomWithCreaturePrefabID;
			if (halfFillID != CreaturePrefabID.Null)
			{
				halfFillCreaturePrefab = db.GetCreaturePrefabByID(halfFillID);
			}
			else
			{
				CreaturePrefabID wholeFillID = roomStruct.Modifier_FillWholeRoomWithCreaturePrefabID;
				if (wholeFillID != CreaturePrefabID.Null)
				{
					wholeFillCreaturePrefab = db.GetCreaturePrefabByID(wholeFillID);
				}
			}

			Element requiredElement = roomStruct.Modifier_RequireElement;
			List<CreaturePrefab> creaturePrefabPoolForRequiredElement = null;
			if (requiredElement)
			{
				creaturePrefabPoolForRequiredElement = new List<CreaturePrefab>();
				foreach (CreaturePrefab cp in db.creaturePrefabs)
				{
					if (cp.isMainEnemy)
					{
						// A main enemy qualifies when its starting weapon's element matches; the
						// bloat also qualifies when the required element is Arcane.
						if (cp.characterClass.startingWeaponElement == requiredElement || (cp.id == CreaturePrefabID.Enemy_Bloat && requiredElement.id == ElementID.Arcane))
						{
							// The bloat has no element. he is also actually a magical being and gets an arcane boost. so treat him as arcane for purposes of rolling.
							creaturePrefabPoolForRequiredElement.Add(cp);
						}
					}
				}
			}
			List<CreaturePrefab> possiblePrefabs_meleeOrRangedOnly = null;
			// Melee-only takes priority over ranged-only. Either list, when present, outranks the
			// element pool in CreateMainEnemyStruct.
			if (roomStruct.HasModifier_MeleeOnly)
			{
				possiblePrefabs_meleeOrRangedOnly = new List<CreaturePrefab>();
				foreach (CreaturePrefab cp in db.creaturePrefabs)
				{
					if (cp.isMainEnemy && cp.characterClass.startingWeapon.IsMeleeWeapon)
					{
						possiblePrefabs_meleeOrRangedOnly.Add(cp);
					}
				}
			}
			else if (roomStruct.HasModifier_RangedOnly)
			{
				possiblePrefabs_meleeOrRangedOnly = new List<CreaturePrefab>();
				foreach (CreaturePrefab cp in db.creaturePrefabs)
				{
					if (cp.isMainEnemy && cp.characterClass.startingWeapon.IsRangedWeapon)
					{
						possiblePrefabs_meleeOrRangedOnly.Add(cp);
					}
				}
			}

			float roomTiltedAngle = roomStruct.TiltedAngle;

			for (int i = 0; i < amountOfSimpleCreaturesToSpawn; i++)
			{
				int randomIndex = sf.GetRandomInt(0, spawnableVectors.Count);
				Vector2 v = spawnableVectors[randomIndex];
				spawnableVectors.Remove(v);
				bool allowPairsIfNeeded = true;
				bool canBeEliteIfNeeded = true;
				bool faceWest = true;
				bool isGuardingKitten = false;
				// lockedAreaCount is passed as the white-key quota, so each locked area makes one
				// of these enemies carry a white key and become elite.
				CreateMainEnemyStruct(halfFillCreaturePrefab, wholeFillCreaturePrefab, allowPairsIfNeeded, v, canBeEliteIfNeeded, possiblePrefabs_meleeOrRangedOnly, ref doHalfFillCreaturePrefab, sf, creaturePrefabPoolForRequiredElement, roomStruct, ref totalElitesSpawned, roomParams, lastDigitOfRoomNumber, ref totalKeysForEnemiesToDrop, ref lockedAreaCount, gameStruct, blob, CreatureAIOverride.Null, faceWest, isGuardingKitten, out int createdCount, roomTiltedAngle);
				roomStruct.journal_enemiesSpawned += (ushort)createdCount;
			}

			// Each chamber gets one still-standing guard facing east. It never pairs through the
			// modifier and never rolls elite, but it can still take a leftover key.
			foreach (Vector2 sv in kittenGuardVectorsToSpawn)
			{
				Vector2 v = sv;
				bool allowPairsIfNeeded = false;
				bool canBeEliteIfNeeded = false;
				bool faceWest = false;
				bool isGuardingKitten = true;

				CreateMainEnemyStruct(halfFillCreaturePrefab, wholeFillCreaturePrefab, allowPairsIfNeeded, v, canBeEliteIfNeeded, possiblePrefabs_meleeOrRangedOnly, ref doHalfFillCreaturePrefab, sf, creaturePrefabPoolForRequiredElement, roomStruct, ref totalElitesSpawned, roomParams, lastDigitOfRoomNumber, ref totalKeysForEnemiesToDrop, ref lockedAreaCount, gameStruct, blob, CreatureAIOverride.StayStillUntilEnemyIsSeen, faceWest, isGuardingKitten, out int createdCount, roomTiltedAngle);
				roomStruct.journal_enemiesSpawned += (ushort)createdCount;
			}

			// Spawn Wraiths
			int amountOfAdditionalGhosts = Mathf.FloorToInt(roomNum * 0.5f);
			// The cap is half the room number, rounded down, with at most 15. For example, room 9
			// allows 4 and room 40 allows 15.
			if (amountOfAdditionalGhosts > 0)
			{
				int maxAmount = 15;
				if (amountOfAdditionalGhosts > maxAmount)
				{
					amountOfAdditionalGhosts = maxAmount;
				}

				int spawnedAdditionalGhostLemurs = 0;
				foreach (KeyValuePair<Vector2, Vector2> kvp in vectorCoordinates)
				{
					Vector2 vector = kvp.Value;
					// A cell qualifies when the cell at y-1 is also part of the room, and then a 5
					// roll must pass. The scan stops once the cap is reached, so cells later in
					// the dictionary may get none.
					if (vectorCoordinates.ContainsKey(vector.PlusY(-1f)) && sf.LuckyRoll(5))
					{
						int randomIndex = sf.GetRandomInt(0, db.darkCreaturePrefabs_minor_airborne.Count);
						CreaturePrefab tmpMain = db.darkCreaturePrefabs_minor_airborne[randomIndex];
						List<GibID> tmpExtraGibIDs = null;
						int numToSpawn = gameStruct.EnemyShouldSpawnInPairs(EnemyType.Zaerie) ? 2 : 1;
						Vector2 worldPosition = ConvertSpawnVectorToTiltedWorldPosition(vector, roomTiltedAngle);
						for (int k = 0; k < numToSpawn; k++)
						{
							CreatureSpawnType by = k == 0 ? CreatureSpawnType.Regular : CreatureSpawnType.Extra;
							CreatureStruct creatureStruct = new CreatureStruct(gameStruct, tmpMain, tmpMain.CreatureBody, tmpMain.characterClass, vector, worldPosition, uint.MaxValue, tmpExtraGibIDs, Vector2.zero, true, 0u, 0u, 0u, gameStruct.roomNumberEnemiesLastLeveledUpIn, false, NetID.zero, 0u, db.faction_dark, false, by);
							blob.creatureStructs.Add(creatureStruct);
						}
						spawnedAdditionalGhostLemurs++;
						if (spawnedAdditionalGhostLemurs >= amountOfAdditionalGhosts)
						{
							break;
						}
					}
				}
				// The journal counts one per site, even when pairing put two creatures on that
				// site.
				blob.roomStruct.journal_enemiesSpawned += (ushort)spawnedAdditionalGhostLemurs;
			}

			if (amountOfMainChestsToSpawn > 0)
			{
				Stack<NetID> playerStack = null;
				// Online, every player's netID is pushed in turns until the stack holds one entry
				// per chest. Because the chest count was multiplied by the player count, each
				// player is marked on the same number of chests.
				if (device.IsOnline)
				{
					playerStack = new Stack<NetID>();
					int currentItemToSpawn = 0;
					while (currentItemToSpawn < amountOfMainChestsToSpawn)
					{
						foreach (KeyValuePair<NetID, PlayerStruct> kvp in playerStructs)
						{
							PlayerStruct playerStruct = kvp.Value;
							playerStack.Push(playerStruct.netID);
							currentItemToSpawn++;
						}
					}
				}
				ushort chestMinLevel;
				ushort chestMaxLevel;
				{
					ushort highestRoomNumberReached = gameStruct.HighestRoomNumberReached;
					// The level range runs from five below the room number, but never under 1, up
					// to the room number plus a spread based on the highest room reached. For
					// example, room 12 gives a minimum of 7 and room 4 gives 1.
					chestMaxLevel = (ushort)(roomNum + Spreadsheet.GetRegularChestTopRoomNumberSpread(highestRoomNumberReached));
					chestMinLevel = roomNum;
					ushort minLevelReduction = 5;
					if (chestMinLevel >= 1 + minLevelReduction)
					{
						chestMinLevel -= minLevelReduction;
					}
					else
					{
						chestMinLevel = 1;
					}
					for (int i = 0; i < amountOfMainChestsToSpawn; i++)
					{
						int randomIndex = sf.GetRandomInt(0, spawnableVectors.Count);
						Vector2 v = spawnableVectors[randomIndex];
						spawnableVectors.Remove(v);
						if (blob.roomStruct.HasModifier_LovelyLoot)
						{
							// The loot bonus is added inside the loop, so it builds up: the third
							// chest gets the sum of three rolls of 5 to 10.
							ushort amountToIncrement = (ushort)gameStruct.seedFactory_itemRolling.GetRandomInt(5, 11);
							chestMinLevel += amountToIncrement;
							chestMaxLevel += amountToIncrement;
						}
						bool allowValuableLoot = true;
						bool setSlimeChestAppearance;
						bool setMimicChestAppearance;
						// Rooms with an even last digit never use slime or mimic chest looks;
						// rooms with an odd digit allow both.
						switch (lastDigitOfRoomNumber)
						{
							case 0:
							case 2:
							case 4:
							case 6:
							case 8:
								setSlimeChestAppearance = false;
								setMimicChestAppearance = false;
								break;
							default:
								setSlimeChestAppearance = true;
								setMimicChestAppearance = true;
								break;
						}
						NetID playerMarkedNetID = device.IsOnline ? playerStack.Pop() : NetID.zero;
						byte luckForRolling;
						// A marked player rolls with their best personal or party luck. Offline,
						// or when that player's struct is missing, party average luck is used.
						if (playerMarkedNetID.ushortValue > 0)
						{
							CreatureStruct cs = nidb.GetPlayerStruct(playerMarkedNetID)?.CreatureStruct;
							luckForRolling = cs == null ? gameStruct.AverageLuckForParty : cs.GetBestLuck_EitherPersonalOrParty(gameStruct.AverageLuckForParty);
						}
						else
						{
							luckForRolling = gameStruct.AverageLuckForParty;
						}
						DungeonRoomObjectStruct_TreasureChest tcStruct = game.lootFactory.CreateTreasureChestStructWithItem(blob.roomStruct, gameStruct.seedFactory_itemRolling, v, null, null, chestMinLevel, chestMaxLevel, allowValuableLoot, setSlimeChestAppearance, setMimicChestAppearance, playerMarkedNetID, luckForRolling, highestRoomNumberReached, RarityTierComboID.Null, VesselExtensionID.Null);
						blob.objectStructs.Add(tcStruct);
						reservedColumns.Add((int)v.x);
						reservedRows.Add((int)v.y);
						BanVectorsAroundVector(v, vectorsToBanForTraps);
					}
				}
			}

			if (amountOfPedestalsToSpawn > 0)
			{
				// Each pedestal is rolled with the party average luck, not with the chance built
				// up earlier.
				byte pedestalChance = gameStruct.AverageLuckForParty;
				for (int i = 0; i < amountOfPedestalsToSpawn; i++)
				{
					int randomIndex = sf.GetRandomInt(0, spawnableVectors.Count);
					Vector2 v = spawnableVectors[randomIndex];
					spawnableVectors.Remove(v);

					PedestalStruct pedStruct = Pedestal.RollNewPedestalStruct(v, blob.roomStruct, gameStruct.seedFactory_itemRolling, pedestalChance, gameStruct);

					blob.objectStructs.Add(pedStruct);
					reservedColumns.Add((int)v.x);
					reservedRows.Add((int)v.y);
					BanVectorsAroundVector(v, vectorsToBanForTraps);
				}
			}

			if (amountOfNpcsToSpawnFirstFloor > 0)
			{
				foreach (CreaturePrefab fcp in npcsToCreateFirstFloor)
				{
					int randomIndex = sf.GetRandomInt(0, spawnableVectors.Count);
					Vector2 v = spawnableVectors[randomIndex];
					spawnableVectors.Remove(v);
					bool isGuardingKitten = false;
					CreatureStruct npcStruct = fcp.CreateNpcCreatureStruct(v, isGuardingKitten, gameStruct);
					// The demo guard is always given the end-of-demo conversation.
					npcStruct.conversationID = ConversationID.DemoEnd_Guard01;
					blob.creatureStructs.Add(npcStruct);
					reservedColumns.Add((int)v.x);
					reservedRows.Add((int)v.y);
					BanVectorsAroundVector(v, vectorsToBanForTraps);
				}
			}

			// Spawn traps
			if (roomStruct.HasModifier_NoTraps == false)
			{
				HashSet<Vector2> trapsPlacedOnUnitVectors = new HashSet<Vector2>();
				List<TrapPosition> trapPositionsToTryPlacingOn = new List<TrapPosition>();
				foreach (KeyValuePair<Vector2, Vector2> kvp in vectorCoordinates)
				{
					Vector2 unitPos = kvp.Value;
					// The cell's y value picks the row; rows holding the entry, exit or chamber
					// door get no traps.
					int wallColumnCoordinate = (int)unitPos.y;
					if (trapFreeWallRows.Contains(wallColumnCoordinate) == false)
					{
						TrapGroup tg;
						if (game.cheat_forceTrapGroup.isEnabled)
						{
							tg = game.cheat_forceTrapGroup.trapGroup;
						}
						else
						{
							TrapGroup modifierTrapGroupimum = roomStruct.Modifier_HighChanceTrapGroup;
							// A high-chance trap group from a modifier wins a coin flip against a
							// random group.
							if (modifierTrapGroupimum && sf.GetRandomInt(0, 2) == 0)
							{
								tg = modifierTrapGroupimum;
							}
							else
							{
								tg = db.GetRandomTrapGroup(sf);
							}
						}

						// Dangerous trap groups appear only after room 1. With the many-traps
						// modifier, the group's chance is doubled before the roll.
						if (tg.isDangerous == false || visitedRoomNumber5)
						{
							int chance = tg.chance;
							if (roomStruct.HasModifier_ManyTraps)
							{
								chance *= 2;
							}
							if (sf.LuckyRoll((byte)chance))
							{
								Trap trapPrefab = tg.GetRandomTrapPrefab(sf);

								// Elemental spinners skip cells in the banned set built around
								// placed objects and the east door; other traps ignore it.
								if (trapPrefab is Trap_ElementalSpinner && vectorsToBanForTraps.Contains(unitPos))
								{
									continue;
								}

								trapPositionsToTryPlacingOn.Clear();
								// Only positions that pass their validity check, given the
								// reserved rows, reserved columns and traps that block paths, are
								// kept, and one is picked at random.
								foreach (TrapPosition tp in trapPrefab.profile.validPositions)
								{
									if (tp.IsValidFromWallVector(unitPos, blob.roomStruct, reservedColumns, reservedRows, trapPrefab, trapsPlacedOnUnitVectors))
									{
										trapPositionsToTryPlacingOn.Add(tp);
									}
								}

								if (trapPositionsToTryPlacingOn.Count > 0)
								{
									TrapPosition tp = trapPositionsToTryPlacingOn[sf.GetRandomInt(0, trapPositionsToTryPlacingOn.Count)];
									TrapStruct trapStruct;
									if (trapPrefab is PinwheelTrap)
									{
										Vector2 targetDirection = Vector2.zero;
										// A pinwheel travels away from its mounting surface. For
										// example, a ceiling trap heads in the y-1 direction.
										switch (tp.id)
										{
											case TrapPositionID.Ceiling: targetDirection = new Vector2(0f, -1f); break;
											case TrapPositionID.Floor: targetDirection = new Vector2(0f, 1f); break;
											case TrapPositionID.EastBlock: targetDirection = new Vector2(-1f, 0f); break;
											case TrapPositionID.WestBlock: targetDirection = new Vector2(1f, 0f); break;
										}

										// The walk moves step by step while the next cell is still
										// part of the room. If the first step already fails, there
										// is no travel path and no trap is placed.
										Vector2 checkVector = unitPos;
										while (true)
										{
											Vector2 v2 = checkVector.Plus(targetDirection.x, targetDirection.y);
											if (vectorCoordinates.ContainsKey(v2) == false)
											{
												break;
											}
											checkVector = v2;
										}
										if (checkVector == unitPos)
										{
											continue;
										}
										Vector2 mainVectorWorld = ConvertSpawnVectorToTiltedWorldPosition(unitPos.PlusY(0.5f), roomTiltedAngle);
										Vector2 lastGoodVectorWorld = ConvertSpawnVectorToTiltedWorldPosition(checkVector.PlusY(0.5f), roomTiltedAngle);

										float circleIterationN = sf.GetRandomFloat(2.5f, 3.5f);

										trapStruct = TrapStruct.NewStructForPinwheel(trapPrefab, unitPos, tp.id, mainVectorWorld, lastGoodVectorWorld, LerpPhase.AToB, circleIterationN, sf);
									}
									else
									{
										trapStruct = new TrapStruct(trapPrefab, unitPos, tp.id, sf);
									}
									blob.objectStructs.Add(trapStruct);

									// Traps that reserve space block the row for horizontal
									// positions, or the column for vertical ones, so later traps
									// fail their position checks there.
									if (trapPrefab.ShouldReserveColumnOrRow)
									{
										if (tp.IsHorizontal)
										{
											reservedRows.Add(wallColumnCoordinate);
										}
										else if (tp.IsVertical)
										{
											int wallRowCoordinate = (int)unitPos.x;
											reservedColumns.Add(wallRowCoordinate);
										}
									}

									// Path-blocking traps are recorded so later position checks
									// can take them into account.
									if (trapPrefab.BlocksPath)
									{
										if (trapsPlacedOnUnitVectors.Contains(unitPos) == false)
										{
											trapsPlacedOnUnitVectors.Add(unitPos);
										}
									}
								}
							}
						}
					}
				}
			}

			DungeonRoomObjectStruct drObjectEastStairsExit = new DungeonRoomObjectStruct(DungeonRoomObjectID.ExitEast, corridorStructVectorWest);
			blob.objectStructs.Add(drObjectEastStairsExit);

			if (amountOfTrophiesToSpawn == 1)
			{
				// The trophy NPC appears only in safe rooms and uses a random remaining cell.
				int randomIndex = sf.GetRandomInt(0, spawnableVectors.Count);
				Vector2 v = spawnableVectors[randomIndex];
				spawnableVectors.Remove(v);
				CreaturePrefab cp = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_LadyTallowmere);
				bool isGuardingKitten = false;
				CreatureStruct npcStruct = cp.CreateNpcCreatureStruct(v, isGuardingKitten, gameStruct);
				blob.creatureStructs.Add(npcStruct);
			}

			foreach (Vector2 v in doorVectorsToBeCreated)
			{
				vectorCoordinates.Add(v, v);
			}
			// A room segment gets the final cells, the east corridor and the door to adjust before
			// the blob is imported.
			if (roomSegment)
			{
				roomSegment.ManipulateRoomStructSetup(blob, vectorCoordinates, blob.roomStruct.rightmostSpawnableVector, corrStructEast, eastDoorStruct, gameStruct, blob.roomStruct.leftmostSpawnableVector);
			}
			nidb.ImportRoomBlob(blob);
			// Weapons are created only after import, for every creature in the blob, including the
			// kitten, the NPCs and the wraiths.
			foreach (CreatureStruct cs in blob.creatureStructs)
			{
				cs.CreateInsertAndEquipStartingWeaponStruct(sf, NetID.zero);
			}
		}
	}
}
