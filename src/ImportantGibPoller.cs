/*
 * Keeps important gibs in the current room from being lost during offline play. When a room is
 * revealed it lists each important gib still inside a creature or already spawned, then checks
 * them each time the 0.1 timer runs out: a gib whose creature is gone or dead is spawned, and a
 * spawned gib whose object is missing or inactive is found again by tag or spawned again. Spawn,
 * collect and creature death notices update the same list, and emptying the room clears it and
 * disables the behaviour.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class ImportantGibPoller : TallowBehaviour
	{
		Timer timer = new Timer();
		[SerializeField]
		List<GibData> gibDatas = new List<GibData>();
		/// <summary>
		/// First recorded body position per creature, used as the spawn point for that creature's
		/// gibs.
		/// </summary>
		Dictionary<NetID, Vector2> creatureBodyCenterPointDeathPositions = new Dictionary<NetID, Vector2>();

		[Serializable]
		struct GibData
		{
			public NetID creatureNetID;
			public GibID gibID;
			public GibStatus gibStatus;
			public ImportantGib importantGib_instantiated;

			public GibData(NetID newCreatureNetID, GibID newGibID, GibStatus newStatus, ImportantGib newImportantGib_instantiated)
			{
				creatureNetID = newCreatureNetID;
				gibID = newGibID;
				gibStatus = newStatus;
				importantGib_instantiated = newImportantGib_instantiated;
			}
			public GibData(GibStruct gibStruct, GibStatus newStatus, ImportantGib newImportantGib_instantiated)
			{
				creatureNetID = gibStruct.birthingCreatureNetID;
				gibID = gibStruct.id;
				gibStatus = newStatus;
				importantGib_instantiated = newImportantGib_instantiated;
			}

			/// <summary>
			/// Identity is creature plus gib ID only, so AddOrReplace swaps in a new status or
			/// instance for the same gib instead of adding a second entry.
			/// </summary>
			public bool Equals(GibData otherGibData)
			{
				return (creatureNetID == otherGibData.creatureNetID && gibID == otherGibData.gibID);
			}
			public override string ToString()
			{
				return new StringBuilder().Add("creatureNetID: ").Add(creatureNetID).
					AddPeriodAndSpace().Add("gibID: ").Add(gibID).
					AddPeriodAndSpace().Add("gibStatus: ").Add(gibStatus).
					AddPeriodAndSpace().Add("importantGib_instantiated: ").Add(importantGib_instantiated ? importantGib_instantiated.gameObject.name : "null").
					ToString();
			}
		}
		public enum GibStatus : byte
		{
			InsideCreature = 0,
			Spawned = 1,
			Collected = 2,
		}

		private void ClearLists()
		{
			gibDatas.Clear();
			creatureBodyCenterPointDeathPositions.Clear();
		}

		public void OnRoomRevealed()
		{
			// Tracking is set up only offline; online, the lists are left as they are.
			if (device.IsOnline)
			{
				return;
			}

			ClearLists();

			GameStruct gameStruct = game.currentGameStruct;
			DungeonRoomStruct dungeonRoomStruct = gameStruct.CurrentDungeonRoomStruct;
			NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
			NetID dungeonRoomNetID = dungeonRoomStruct.netID;
			List<CreatureStruct> creatures = netIDDatabase.GetCreatureStructsForDungeonRoom(dungeonRoomNetID);
			if (creatures == null)
			{
				return;
			}

			foreach (CreatureStruct creatureStruct in creatures)
			{
				if (creatureStruct != null && creatureStruct.HasGibIDsToSpawnOnDeath)
				{
					foreach (GibID gibID in creatureStruct.gibIDsToSpawnOnDeath)
					{
						if (gibID.IsImportant())
						{
							ImportantGib importantGib_instantiated = null;
							GibData gibData = new GibData(creatureStruct.netID, gibID, GibStatus.InsideCreature, importantGib_instantiated);
							AddOrReplace(gibData);
						}
					}
				}
			}
			// Entries added above as InsideCreature are replaced as Spawned here when the gib
			// already exists; for example, a creature carrying one important key whose gib struct
			// is already in the room ends with one Spawned entry.
			foreach (GibStruct gibStruct in netIDDatabase.GetGibStructsForDungeonRoom(dungeonRoomNetID))
			{
				if (gibStruct.isImportant && gibStruct.WasBirthedByCreature)
				{
					Gib gib = gibStruct.gib;
					ImportantGib importantGib_instantiated = gib != null ? gib.GetComponent<ImportantGib>() : null;
					GibData gibData = new GibData(gibStruct, GibStatus.Spawned, importantGib_instantiated);
					AddOrReplace(gibData);
				}
			}
			// The behaviour is enabled only when there is something to watch; Update disables it
			// again once the list is empty.
			if (gibDatas.Count > 0)
			{
				ResetTimer();
				this.EnableBehaviourIfNeeded();
			}
		}

		public void OnRoomEmptied()
		{
			ClearLists();
			this.DisableBehaviourIfNeeded();
		}

		void AddOrReplace(GibData gibData)
		{
			for (int i = 0; i < gibDatas.Count; i++)
			{
				if (gibDatas[i].Equals(gibData))
				{
					gibDatas[i] = gibData;
					return;
				}
			}
			gibDatas.Add(gibData);
		}

		public void OnCreatureDied(NetID creatureNetID, Vector2 bodyCenterPointPosition)
		{
			// Only the first position per creature is kept; later calls for the same ID are
			// ignored.
			if (!creatureBodyCenterPointDeathPositions.ContainsKey(creatureNetID))
			{
				creatureBodyCenterPointDeathPositions.Add(creatureNetID, bodyCenterPointPosition);
			}
		}
		public void OnGibSpawned(GibStruct gibStruct, Gib instantiatedGib)
		{
			if (gibStruct.WasBirthedByCreature == false)
			{
				return;
			}

			ImportantGib importantGib_instantiated = instantiatedGib.GetComponent<ImportantGib>();
			GibData gibData = new GibData(gibStruct, GibStatus.Spawned, importantGib_instantiated);
			Debug.Log(new StringBuilder().Add("ImportantGibPoller.OnGibSpawned: ").Add(gibData).ToString());
			AddOrReplace(gibData);
		}
		public void OnGibCollected(GibStruct gibStruct)
		{
			if (gibStruct.WasBirthedByCreature == false)
			{
				return;
			}

			ImportantGib importantGib_instantiated = null;
			GibData gibData = new GibData(gibStruct, GibStatus.Collected, importantGib_instantiated);
			Debug.Log(new StringBuilder().Add("ImportantGibPoller.OnGibCollected: ").Add(gibData).ToString());
			AddOrReplace(gibData);
		}


		void ResetTimer()
		{
			timer.SetNewDuration(0.1f);
		}

		void SpawnGib(GibData gibData)
		{
			// Spawn point: the creature's recorded death position, else the centre of the first
			// available player body; with neither, the gib is not spawned and an error is logged.
			bool spawnPositionHasBeenSet = false;
			Vector2 spawnPosition = Vector2.zero;
			CreatureBody creatureBody_playerToUseAsSpawnPosition;
			NetID creatureNetID = gibData.creatureNetID;
			if (creatureBodyCenterPointDeathPositions.ContainsKey(creatureNetID))
			{
				spawnPosition = creatureBodyCenterPointDeathPositions[creatureNetID];
				spawnPositionHasBeenSet = true;
				creatureBody_playerToUseAsSpawnPosition = null;
			}
			else
			{
				creatureBody_playerToUseAsSpawnPosition = game.GetFirstAvailablePlayerCreatureBody();
				if (creatureBody_playerToUseAsSpawnPosition)
				{
					spawnPosition = creatureBody_playerToUseAsSpawnPosition.centerPoint.position;
					spawnPositionHasBeenSet = true;
				}
			}


			if (spawnPositionHasBeenSet == false)
			{
				Debug.LogError("ERROR: ImportantGibPoller.Update: GibStatus: " + gibData.gibStatus.ToString() + ". spawnPositionHasBeenSet is false, don't know where to spawn gib to");
				return;
			}

			Debug.Log(new StringBuilder().Add("ImportantGibPoller.SpawnGib: gibData: ").Add(gibData).AddColonAndSpace().Add("spawnPosition: ").Add(spawnPosition.ToString()).ToString());

			Gib gibPrefab = gibData.gibID.Prefab();
			Gib instantiatedGib = gibPrefab;
			instantiatedGib.transform.position = spawnPosition;

			Gib gib = instantiatedGib.container.CreateGibFromPrefab(instantiatedGib);
			// Only when spawning at a player is that player's centre point passed as the target
			// transform; a death-position spawn passes null.
			Transform targetTransform = creatureBody_playerToUseAsSpawnPosition ? creatureBody_playerToUseAsSpawnPosition.centerPoint : null;
			GibStruct gibStruct = gib.CreateNewGibStruct(true, true, targetTransform);
			// Setting the birthing creature ID ties the new gib back to this entry, which the tag
			// search in Update matches on.
			gibStruct.birthingCreatureNetID = creatureNetID;


			GameStruct gameStruct = game.currentGameStruct;
			NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
			netIDDatabase.ImportSingleGibStruct(gibStruct, gameStruct.CurrentDungeonRoomNetID);
			gib.OnGibStart();
		}

		void Update()
		{
			// The poller does nothing while time is stopped, or when the player isn't going
			// through the dungeon.
			if (Time.timeScale <= 0f || game.PlayerIsRompingThroughDungeon == false)
			{
				return;
			}

			if (!timer.IsDone)
			{
				return;
			}
			if (gibDatas.Count <= 0)
			{
				this.DisableBehaviourIfNeeded();
				return;
			}
			NetIDDatabase netIDDatabase = game.currentGameStruct.netIDDatabase;
			Dictionary<NetID, CreatureStruct> creatureStructs = netIDDatabase.creatureStructs;

			// At most one gib is spawned per pass: each spawn returns at once, skipping ResetTimer
			// at the end.
			for (int i = 0; i < gibDatas.Count; i++)
			{
				GibData gibData = gibDatas[i];
				GibStatus gibStatus = gibData.gibStatus;
				switch (gibStatus)
				{
					case GibStatus.InsideCreature:
					{
						NetID creatureNetID = gibData.creatureNetID;
						// The gib stays inside while its creature's struct exists and is alive; a
						// creature missing from creatureStructs, or with a null struct, is treated
						// as dead.
						if (creatureStructs.ContainsKey(creatureNetID))
						{
							CreatureStruct creatureStruct = netIDDatabase.GetCreatureStruct(creatureNetID);
							if (creatureStruct != null && creatureStruct.IsAlive)
							{
								continue;
							}
						}

						SpawnGib(gibData);
						return;
					}
					case GibStatus.Spawned:
					{
						ImportantGib importantGib_instantiated = gibData.importantGib_instantiated;
						// A destroyed ImportantGib counts as false under Unity's object bool
						// conversion, so both a destroyed and a deactivated gib start the search.
						if (!importantGib_instantiated || !importantGib_instantiated.gameObject.activeSelf)
						{
							String tagName;

							GibID preGibID = gibData.gibID;
							// Only the yellow and white keys have a tag to search by; any other
							// gib ID logs an error and ends the pass without resetting the timer.
							switch (preGibID)
							{
								case GibID.Key_Yellow:
								case GibID.Key_White:
								tagName = "Key"; break;

								default:
								Debug.LogError("ERROR: ImportantGibPoller.Update: Can't get tag. No case set for gibData.gibID " + gibData.gibID); return;
							}
							GameObject[] gameObjs = GameObject.FindGameObjectsWithTag(tagName);
							bool created = true;
							foreach (GameObject gameObj in gameObjs)
							{
								ImportantGib importantGib = gameObj.GetComponent<ImportantGib>();
								Gib gib = importantGib.gib;
								// A match on gib ID and birthing creature ID relinks the existing
								// object; GibData is a struct, so the changed copy has to be
								// written back into the list.
								if (gib.id == gibData.gibID && gib.gibStruct.birthingCreatureNetID.ushortValue == gibData.creatureNetID.ushortValue)
								{
									gibData.importantGib_instantiated = importantGib;
									gibDatas[i] = gibData;
									created = false;
									break;
								}
							}
							if (created)
							{
								SpawnGib(gibData);
								return;
							}
						}
						break;
					}
					case GibStatus.Collected:
					{
						// Collected gibs stay in the list but need nothing further.
						break;
					}
				}
			}

			ResetTimer();
		}
	}
}
