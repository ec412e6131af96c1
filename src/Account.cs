/*
 * Keeps one player's saved progress: high score boards, task progress, the death count, the last
 * dungeon name, skull tokens and the player info last used in each of four slots. It also passes
 * gameplay events to the achievement tasks that db finds for them. Each event handler, the slot
 * save and CommitToDisk stop early in demo builds or when cheats are on. The data is stored as
 * tagged fields: each field is a header byte followed by its data, and Constant.NetDataReader_End
 * closes the stream. The reading constructor starts from InitAccount's defaults and runs the
 * version migration when it reaches that end byte.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	[System.Serializable]
	public class Account : TallowClass
	{

		#region NetDataReader Info
		// Byte flag definitions
		private const byte HeaderByte_HighScoreBoards = 1;
		/// <summary>
		/// Each header byte tags one field in the stream and the reader switches on it. An existing
		/// value must keep its meaning, or files already saved will load into the wrong fields.
		/// </summary>
		private const byte HeaderByte_TotalDeaths = 2;
		private const byte HeaderByte_LastOnlineDungeonNameUsed = 3;
		private const byte HeaderByte_SkullTokens = 4;
		private const byte HeaderByte_TaskProgress = 6;
		private const byte HeaderByte_LastUsedHumanPlayerInfos = 7;
		private const byte HeaderByte_AccountVersion = 8;

		/// <summary>
		/// The reader and the writer each handle exactly this many last-used entries, with no count
		/// written first, so every stored file depends on this number.
		/// </summary>
		private const byte TotalHumanPlayerInfos = 4;
		/// <summary>
		/// InitAccount sets this on new accounts, and the reader sets it on loaded accounts, so the
		/// next save writes this version.
		/// </summary>
		private const short LatestAccountVersion = 1;
		/// <summary>
		/// The dungeon name is written and read with this same maximum length, so the two sides
		/// stay matched.
		/// </summary>
		private const int GameNameMaxLength = 32;

		#endregion

		#region General Account Data
		/// <summary>
		/// This is written only when it is above zero; if it is absent, the reader leaves it at 0.
		/// </summary>
		public uint totalDeaths = 0;
		public string lastDungeonNameUsed = null;
		public SimpleItemStruct skullTokens;
		#endregion

		#region Version 0 Data
		public Dictionary<HighScoreBoardID, HighScoreBoard> highScoreBoards = new Dictionary<HighScoreBoardID, HighScoreBoard>();
		public Dictionary<TaskID, TaskProgress> dict_taskProgress = new Dictionary<TaskID, TaskProgress>();
		public LastUsedPlayerInfo[] lastUsedHumanPlayerInfos = new LastUsedPlayerInfo[TotalHumanPlayerInfos]; // Do not change this 4 to PlayerManager.MaxHumanPlayers. This should never change.
		#endregion

		#region Version 1 Data
		/// <summary>
		/// Zero means no version header is written. The reader always replaces the value it loads
		/// with LatestAccountVersion.
		/// </summary>
		public short accountVersion;
		#endregion

		public Account()
		{
		}

		/// <summary>
		/// Use this instead of the empty constructor. The empty constructor skips InitAccount, so
		/// skullTokens stays at its default and accountVersion stays 0.
		/// </summary>
		public static Account NewAccount()
		{
			Account newAccount = new Account();
			newAccount.InitAccount();
			return newAccount;
		}

		/// <summary>
		/// Sets the baseline that the reading constructor also starts from, so fields missing from
		/// a file keep these values.
		/// </summary>
		private void InitAccount()
		{
			skullTokens = new SimpleItemStruct(InventoryItemID.SimpleItem_SkullToken);
			ResetLastUsedHumanPlayerInfos();
			accountVersion = LatestAccountVersion;
		}

		/// <summary>
		/// False in demo builds or when cheats are active, which stops both task progress and disk
		/// writes.
		/// </summary>
		private bool CanProcessAchievements
		{
			get
			{
				if (app.isDemo)
				{
					return false;
				}

				if (game.CheatsAreActive)
				{
					return false;
				}

				return true;
			}
		}

		private void ResetLastUsedHumanPlayerInfos()
		{
			lastUsedHumanPlayerInfos = new LastUsedPlayerInfo[TotalHumanPlayerInfos];
		}

		public void SaveAndCommitLastUsedHumanPlayerInfos()
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			bool anyInfosChanged = false;
			// Slot i stores active human player i. TotalHumanPlayers must not be more than 4, or
			// this index goes past the end of the array.
			for (byte i = 0; i < game.TotalHumanPlayers; i++)
			{
				Player player = game.activeHumanPlayers[i];

				// A player with no creature keeps the info already stored in their slot.
				if (player.creature) 
				{
					LastUsedPlayerInfo newInfo = new LastUsedPlayerInfo(player.creature, player.Name);
					LastUsedPlayerInfo oldInfo = this.lastUsedHumanPlayerInfos[i];
					if (!newInfo.Equals(oldInfo))
					{
						anyInfosChanged = true;
						this.lastUsedHumanPlayerInfos[i] = newInfo;
					}
				}

			}

			// The disk is written only when at least one slot actually changed.
			if (anyInfosChanged)
			{
				CommitToDisk();
			}

		}

		/// <summary>
		/// Creates the board the first time its ID gets a score. rowIndex comes from InsertScore.
		/// Nothing is written to disk here.
		/// </summary>
		public void AddHighScore(HighScore score, out int rowIndex)
		{
			HighScoreBoardID boardID = score.BoardID;
			if (!highScoreBoards.ContainsKey(boardID))
			{
				highScoreBoards.Add(boardID, new HighScoreBoard(boardID));
			}

			highScoreBoards[boardID].InsertScore(score, out rowIndex);
		}

		/// <summary>
		/// Returns null for any board ID that has never had a score added or loaded.
		/// </summary>
		public HighScoreBoard GetHighScoreBoard(HighScoreBoardID boardID)
		{
			if (!this.highScoreBoards.ContainsKey(boardID))
			{
				return null;
			}

			return highScoreBoards[boardID];
		}

		/// <summary>
		/// When CommitToDisk returns early (demo or cheats), the boards are cleared in memory only,
		/// and the file on disk keeps the old scores.
		/// </summary>
		public void DeleteHighScores()
		{
			highScoreBoards.Clear();
			CommitToDisk();

			alertBox.ClearAlertsWithID(AlertID.DeleteHighScores);

			NotificationSystem n = game.notificationSystem;
			NotificationSystem.CreateNotification(n.icon_hazard, GetString("COMMON_System"), GetString("HighScore_LocalHighScoresDeleted"), n.colorProfile_default, 5f);
		}

		/// <summary>
		/// Checks for tasks in two ways: first by the item that landed the last hit, then by the
		/// slain creature's body ID for character-unlock tasks.
		/// </summary>
		public void OnPlayerSlayedEnemyCreature(Creature enemyCreature)
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			LastHitInfo lastHitInfo = enemyCreature.creatureStruct.localLastHitInfo;

			// Do it first by lastHitInfo's itemID.
			if ((ushort)lastHitInfo.itemID != 0)
			{
				// This step runs only when the last hit's item ID is nonzero as a number.
				List<Task> relatedTasks = GetRelatedTasks(lastHitInfo.itemID);
				if (relatedTasks != null)
				{
					foreach (Task relatedTask in relatedTasks)
					{
						relatedTask.ProcessKill(enemyCreature);
					}
				}
			}

			// Now do it by the CreatureBodyID.
			Dictionary<CreatureBodyID, Task> dict_unlockCharacter_relatedTasks = db.dict_unlockCharacter_relatedTasks;
			// Only one task is stored per body ID in this map.
			if (dict_unlockCharacter_relatedTasks.ContainsKey(enemyCreature.body.id))
			{
				Task relatedTask = dict_unlockCharacter_relatedTasks[enemyCreature.body.id];
				relatedTask.ProcessKill(enemyCreature);
			}

			// The slay is logged in the session only when the device is offline.
			if (device.IsOffline)
			{
				session.LogAction(SessionActionID.SlayedEnemy);
			}
		}
		
		/// <summary>
		/// Every task tied to this room number is processed once for each active human player.
		/// </summary>
		public void OnReachedRoom(ushort roomNumber)
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			Dictionary<ushort, List<Task>> dict_roomNumbers_relatedTasks = db.dict_roomNumbers_relatedTasks;
			if (dict_roomNumbers_relatedTasks.ContainsKey(roomNumber))
			{
				List<Task> relatedTasks = dict_roomNumbers_relatedTasks[roomNumber];
				foreach (Task relatedTask in relatedTasks)
				{
					foreach (Player player in game.activeHumanPlayers)
					{
						relatedTask.ProcessOnReachedRoom(player, roomNumber);
					}
				}
			}
		}

		/// <summary>
		/// Suicides use the same item-keyed task map as kills.
		/// </summary>
		public void OnPlayerSuicided(InventoryItemID itemID)
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			List<Task> relatedTasks = GetRelatedTasks(itemID);
			if (relatedTasks != null)
			{
				foreach (Task relatedTask in relatedTasks)
				{
					relatedTask.ProcessSuicide(itemID);
				}
			}
		}

		/// <summary>
		/// Game over, weapon and shield pickups, revivals and shield blocks are each sent to a
		/// fixed task list in db, with no lookup by key.
		/// </summary>
		public void OnGameOver(GameSetupMode mode)
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			foreach (Task relatedTask in db.list_gameOver_relatedTasks)
			{
				relatedTask.ProcessGameOver(mode);
			}
		}

		public void OnAcquiredWeapon(WeaponStruct weaponStruct)
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			foreach (Task relatedTask in db.list_acquiredWeapon_relatedTasks)
			{
				relatedTask.ProcessAcquiredWeapon(weaponStruct);
			}
		}

		public void OnAcquiredShield(ShieldStruct shieldStruct)
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			foreach (Task relatedTask in db.list_acquiredShield_relatedTasks)
			{
				relatedTask.ProcessAcquiredShield(shieldStruct);
			}
		}

		/// <summary>
		/// taskID must be a key in db.dict_tasks; otherwise the indexer throws.
		/// </summary>
		public void OnPerformedOneOffTask(TaskID taskID)
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			Dictionary<TaskID, Task> dict = db.dict_tasks;
			Task task = dict[taskID];
			task.ProcessOneOff();
		}

		public void OnRevivedTeammate()
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			// Both revive handlers pass the setup mode of the current game, not a mode given by
			// the caller.
			foreach (Task relatedTask in db.list_revival_relatedTasks)
			{
				relatedTask.ProcessRevivingTeammate(game.currentGameStruct.gameSetupMode);
			}
		}

		public void OnBecameRevivedByTeammate()
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			foreach (Task relatedTask in db.list_revival_relatedTasks)
			{
				relatedTask.ProcessBeingRevivedByTeammate(game.currentGameStruct.gameSetupMode);
			}
		}

		public void OnBlockedDamage()
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			foreach (Task relatedTask in db.list_shieldBlock_relatedTasks)
			{
				relatedTask.ProcessShieldBlock();
			}
		}

		/// <summary>
		/// Returns null when no task is tied to the item, so every caller checks for null before
		/// looping.
		/// </summary>
		private List<Task> GetRelatedTasks(InventoryItemID itemID)
		{
			Dictionary<InventoryItemID, List<Task>> dict_inventoryItemIDs_relatedTasks = db.dict_inventoryItemIDs_relatedTasks;
			if (dict_inventoryItemIDs_relatedTasks.ContainsKey(itemID))
			{
				return dict_inventoryItemIDs_relatedTasks[itemID];
			}
			return null;
		}

		/// <summary>
		/// Counts completion from the live Task objects in db.list_tasks, not from
		/// dict_taskProgress.
		/// </summary>
		public int TotalAchievementsCompleted {
			get 
			{
				int total = 0;
				foreach (Task t in db.list_tasks)
				{
					if (t.IsCompleted)
					{
						total++;
					}
				}
				return total;
			}
		}

		public int TotalAchievements
		{
			get { return db.list_tasks.Count; }
		}

		/// <summary>
		/// Also clears the last-used player slots. The platform task manager is reset only when one
		/// exists.
		/// </summary>
		public void DeleteAchievementsAndTaskProgress()
		{
			dict_taskProgress.Clear();
			ResetLastUsedHumanPlayerInfos();
			CommitToDisk();

			if (platform.taskProgressManager != null)
			{
				platform.taskProgressManager.ResetTasksToZero();
			}

			alertBox.ClearAlertsWithID(AlertID.ResetTaskProgress);

			NotificationSystem n = game.notificationSystem;
			NotificationSystem.CreateNotification(n.icon_hazard, GetString("COMMON_System"), GetString("Achievement_ResetAchievements_Done_Short"), n.colorProfile_default, 5f);
		}

		/// <summary>
		/// Runs only for files saved at version 0, or with no version header at all. It removes the
		/// stored progress for the listed loot tasks and sets each live task's current value to 0.
		/// </summary>
		private void OnFinishedImportingFromReader(short previousAccountVersion)
		{
			if (previousAccountVersion == 0)
			{
				TaskID[] taskIDsToReset = new TaskID[]
				{
					TaskID.AcquireLoot_Weapon_Rarity4,
					TaskID.AcquireLoot_Weapon_Rarity5,
					TaskID.AcquireLoot_Weapon_Rarity6,
					TaskID.AcquireLoot_Weapon_Rarity7,
					TaskID.AcquireLoot_Shield_Rarity4,
					TaskID.AcquireLoot_Shield_Rarity5,
					TaskID.AcquireLoot_Shield_Rarity6,
					TaskID.AcquireLoot_Shield_Rarity7,
					TaskID.AcquireLoot_Weapon_ItemTier2,
					TaskID.AcquireLoot_Weapon_ItemTier3,
					TaskID.AcquireLoot_Weapon_ItemTier4,
					TaskID.AcquireLoot_Weapon_ItemTier5,
					TaskID.AcquireLoot_Shield_ItemTier2,
					TaskID.AcquireLoot_Shield_ItemTier3,
					TaskID.AcquireLoot_Shield_ItemTier4,
					TaskID.AcquireLoot_Shield_ItemTier5
				};

				foreach (TaskID taskID in taskIDsToReset)
				{
					DeleteTaskProgress(taskID);
					Task task = db.GetTask(taskID);
					if (task != null)
					{
						task.SetCurrentValue(0);
					}
				}
			}
		}

		/// <summary>
		/// Removing an ID that is not stored does nothing.
		/// </summary>
		public void DeleteTaskProgress(TaskID taskID)
		{
			if (dict_taskProgress.ContainsKey(taskID))
			{
				dict_taskProgress.Remove(taskID);
			}
		}

		#region NetDataReader

		/// <summary>
		/// Reads tagged fields until the end byte appears. Fields missing from the file keep the
		/// values InitAccount set.
		/// </summary>
		public Account(NetDataReader reader)
		{
			InitAccount();


			// The default achievement version is 0, but this will be overridden
			// when the achievement version int is encountered.
			short previousAccountVersion = 0;

			while (reader.AvailableBytes > 0)
			{
				byte flagByte = reader.GetByte();
				switch (flagByte)
				{
					// If a board ID appears twice, the later board replaces the earlier one.
					case HeaderByte_HighScoreBoards:
						ushort count_boards = reader.GetUShort();
						for (ushort i = 0; i < count_boards; i++)
						{
							HighScoreBoard board = new HighScoreBoard(reader);
							HighScoreBoardID boardID = board.boardID;
							if (highScoreBoards.ContainsKey(boardID))
							{
								highScoreBoards[boardID] = board;
							}
							else
							{
								highScoreBoards.Add(boardID, board);
							}
						}
						break;
					case HeaderByte_TotalDeaths:
						totalDeaths = reader.GetUInt();
						break;
					case HeaderByte_LastOnlineDungeonNameUsed:
						lastDungeonNameUsed = reader.GetString(GameNameMaxLength);
						break;
					case HeaderByte_SkullTokens:
						skullTokens = InventoryItemStruct.NewFromReader(reader).ThisSimpleItemStruct;
						break;
					// Dictionary.Add throws if the stream holds the same taskID twice.
					case HeaderByte_TaskProgress:
						ushort count_taskProgresses = reader.GetUShort();
						for (ushort i = 0; i < count_taskProgresses; i++)
						{
							TaskProgress taskProgress = new TaskProgress(reader);
							dict_taskProgress.Add(taskProgress.taskID, taskProgress);
						}
						break;
					// Reads a fixed four entries, matching the writer, which always writes four.
					case HeaderByte_LastUsedHumanPlayerInfos:
						for (byte j = 0; j < Account.TotalHumanPlayerInfos; j++)
						{
							lastUsedHumanPlayerInfos[j] = new LastUsedPlayerInfo(reader);
						}
						break;
					case HeaderByte_AccountVersion:
						previousAccountVersion = reader.GetShort();
						// This way you can migrate from the old one to the new one without accidentally saving
						// the accountVersion as 0.
						accountVersion = LatestAccountVersion;
						break;
					// The migration runs only here. If the bytes run out before the end byte, the
					// loop ends without migrating.
					case Constant.NetDataReader_End:
						OnFinishedImportingFromReader(previousAccountVersion);
						return;
				} // end switch
			} // end while

		} // end NetDataReader constructor

		/// <summary>
		/// Fields that are zero or empty are left out, and the reader fills them from InitAccount's
		/// defaults. Only the last-used slots are always written.
		/// </summary>
		public void AddBytesToWriter(NetDataWriter writer)
		{
			if (highScoreBoards.Count > 0)
			{
				writer.Put(HeaderByte_HighScoreBoards);
				writer.Put((ushort)highScoreBoards.Count);
				foreach (KeyValuePair<HighScoreBoardID, HighScoreBoard> kvp in highScoreBoards)
				{
					kvp.Value.AddBytesToWriter(writer);
				}
			}

			if (totalDeaths > 0)
			{
				writer.Put(HeaderByte_TotalDeaths);
				writer.Put(totalDeaths);
			}

			if (Has.Length(lastDungeonNameUsed))
			{
				writer.Put(HeaderByte_LastOnlineDungeonNameUsed);
				writer.Put(lastDungeonNameUsed, Account.GameNameMaxLength);
			}

			if (skullTokens.Quantity > 0)
			{
				writer.Put(HeaderByte_SkullTokens);
				skullTokens.AddBytesToWriter(writer);
			}

			if (dict_taskProgress.Count > 0)
			{
				writer.Put(HeaderByte_TaskProgress);
				writer.Put((ushort)dict_taskProgress.Count);
				foreach (KeyValuePair<TaskID, TaskProgress> kvp in dict_taskProgress)
				{
					kvp.Value.AddBytesToWriter(writer);
				}
			}

			// Always write this
			writer.Put(HeaderByte_LastUsedHumanPlayerInfos);
			for (byte i = 0; i < Account.TotalHumanPlayerInfos; i++)
			{
				LastUsedPlayerInfo info = this.lastUsedHumanPlayerInfos[i];
				info.AddBytesToWriter(writer);
			}

			// InitAccount and the reader both set the version to LatestAccountVersion (1), so this
			// header is normally written.
			if (this.accountVersion > 0)
			{
				writer.Put(HeaderByte_AccountVersion);
				writer.Put(this.accountVersion);
			}

			// The end byte must come last, because the reader stops and runs the migration when it
			// reaches it.
			writer.Put(Constant.NetDataReader_End);
		}
		#endregion

		/// <summary>
		/// Serializes the account right away through the File constructor and overwrites any
		/// existing Account file. The operation result is thrown away.
		/// </summary>
		public void CommitToDisk()
		{
			if (!CanProcessAchievements)
			{
				return;
			}

			File file = new File(this);
			bool overwriteIfExists = true;
			FileSystemOperationResult ignoreResult;
			app.fileSystem.AddOrReplaceFile(file, overwriteIfExists, out ignoreResult);
		}

	}

}
