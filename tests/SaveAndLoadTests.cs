/*
 * Saves, lists and loads games as real files in the test's data folder, on top of the menu and
 * input scene plus one main-story mode and one difficulty. Each test makes game structs holding a
 * player and room 0 and writes them through GameSaver or FileSystem. It then rereads the folder
 * with LoadFilesFromDiskOrCloud before checking, because the load list and quick load read
 * FileSystem's SavedGameFiles. Quick save and quick load run from Player.Update, gated by flags on
 * the game state on top of the stack.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Tallowmere2.Tests.MenusInputScene;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// Saved games through the game's own save path (GameSaver, FileSystem on the data folder),
    /// the load list, and the quick save and load keys, in the scene the menu and input tests
    /// build, with the game mode and difficulty a game struct names.
    /// </summary>
    public class SaveAndLoadTests : MenusInputTest
    {
        /// <summary>
        /// Where the savefile with the given id lies. For id 1 it is "SavedGame." plus GameStruct's
        /// string for byte 1 plus ".t2", inside the data folder.
        /// </summary>
        string SavefilePath(int id) => Path.Combine(dataPath, "SavedGame." + GameStruct.GetSavefileIDAsString((byte)id) + ".t2");

        /// <summary>
        /// Adds what a saved game refers to: a main-story mode and a difficulty with id cast from
        /// 1, each put into both the database list and its id-keyed dictionary.
        /// </summary>
        void BuildSaveScene()
        {
            BuildScene();
            var gameMode = Make<GameMode_MainStory>(0);
            gameMode.id = GameModeID.MainStory;
            db.gameModes.Add(gameMode);
            db.dict_gameModes.Add(gameMode.id, gameMode);
            var difficulty = Make<DifficultyMode>(0);
            difficulty.id = (DifficultyModeID)1;
            db.difficultyModes.Add(difficulty);
            db.dict_difficultyModes.Add(difficulty.id, difficulty);
            Fill(game.gameSetup, 1);
            game.gameSetup.newCharacter_customName.maxLength = 16;
            // What the room transitioner resets once the screen is black.
            Fill(game.dungeonRoomTransitioner, 1);
            Fill(game.youHaveDied, 1);
            Fill(game.offeringPopup, 1);
            game.cheatLinesCanvas.gameObject.SetActive(false);
        }

        /// <summary>A new singleplayer game as the setup makes one, with its player, in its home room.</summary>
        GameStruct NewGameStruct()
        {
            // An empty singleplayer struct is made first. The player then takes a master net id
            // from the struct's own database before being inserted, and room 0 is made the current
            // room, which the load test reads back as room number 0.
            var gameStruct = new GameStruct();
            gameStruct.OnEmptyGameStructCreated(GameSetupMode.Singleplayer);
            var playerStruct = new PlayerStruct(NetID.zero, null, default, 0ul, null);
            playerStruct.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
            gameStruct.netIDDatabase.InsertPlayerStruct(playerStruct);
            gameStruct.CurrentDungeonRoomNetID = EventsScene.AddRoom(gameStruct, 0).netID;
            return gameStruct;
        }

        [Fact]
        public void SavedGame_IsWrittenToDisk_ReadBackEqual_AndGoneOnceDeleted()
        {
            BuildSaveScene();
            GameStruct gameStruct = NewGameStruct();
            gameStruct.numberOfTimesEnemiesHaveLeveledUp = 3;
            gameStruct.roomNumbersToMakeEnemiesGrowStronger.Add(7);
            gameStruct.SetWorldEvent(new WorldEvent(WorldEventID.HomeRoomRitual, alreadyHappened: true, 0));

            GameSaverOutcome outcome = GameSaver.SaveGameImmediately(gameStruct, false, false);

            Assert.Equal(GameSaverResult.SavedOkay, outcome.result);
            Assert.True(System.IO.File.Exists(SavefilePath(1)));

            // Read back from disk, as the next launch does.
            FileSystem fileSystem = app.fileSystem;
            fileSystem.LoadFilesFromDiskOrCloud();
            File savedGameFile = Assert.Single(fileSystem.SavedGameFiles);
            GameStruct loaded = GameStruct.NewFromUncompressedBytes(savedGameFile.bytes);
            Assert.True(loaded.hasBeenSet);
            Assert.Equal(1, loaded.savefileID);
            Assert.Equal(GameSetupMode.Singleplayer, loaded.gameSetupMode);
            Assert.Equal(0, loaded.CurrentDungeonRoomStruct.RoomNumber);
            Assert.Equal(3, loaded.numberOfTimesEnemiesHaveLeveledUp);
            Assert.True(loaded.GetWorldEvent(WorldEventID.HomeRoomRitual).hasHappened);
            // Writing the loaded struct again gives the exact bytes on disk, so the round trip
            // neither loses nor changes anything.
            Assert.Equal(System.IO.File.ReadAllBytes(SavefilePath(1)), new File(loaded).bytes);

            fileSystem.DeleteFile(savedGameFile);
            Assert.False(System.IO.File.Exists(SavefilePath(1)));
            fileSystem.LoadFilesFromDiskOrCloud();
            Assert.Empty(fileSystem.SavedGameFiles);
            // With the only savefile deleted, a new game struct is given savefile id 1 again.
            Assert.Equal(1, NewGameStruct().savefileID);
        }

        [Fact]
        public void LoadList_ShowsReadableSavesNewestFirst_AndLoadsTheOneChosen()
        {
            BuildSaveScene();
            FileSystem fileSystem = app.fileSystem;
            // The last two are saved in the same second.
            foreach (int lastSaved in new[] { 2000, 1000, 1000 })
            {
                GameStruct gameStruct = NewGameStruct();
                gameStruct.ApplyGameStructVersion();
                gameStruct.timestamp_lastSaved = lastSaved;
                fileSystem.AddOrReplaceFile(new File(gameStruct), true, out _);
            }
            // A save cut short is not offered, and the load refuses it.
            byte[] whole = System.IO.File.ReadAllBytes(SavefilePath(1));
            // A copy of save 1 missing its last byte, written as id 4. The folder now holds three
            // whole saves and one cut one, and the file system still lists all four.
            System.IO.File.WriteAllBytes(SavefilePath(4), whole[..(whole.Length - 1)]);
            fileSystem.LoadFilesFromDiskOrCloud();
            Assert.Equal(4, fileSystem.SavedGameFiles.Count);

            Category_Play_Load load = game.category_play_load;
            load.RebuildCategoryItemsForSavedGames();

            // Newest first: id 1, saved at 2000, leads. Ids 2 and 3 share 1000 and keep id order,
            // 2 before 3. The cut file gives no item.
            Assert.Equal(3, load.TotalItems);
            var newest = (Action_GameSetup_SetGameStructAsCurrentGameStructAndLoadGame)load.Items[0].Action;
            var older = (Action_GameSetup_SetGameStructAsCurrentGameStructAndLoadGame)load.Items[1].Action;
            Assert.Equal(1, newest.GameStruct.savefileID);
            Assert.Equal(2, older.GameStruct.savefileID);
            Assert.Equal(3, ((Action_GameSetup_SetGameStructAsCurrentGameStructAndLoadGame)load.Items[2].Action).GameStruct.savefileID);

            // The action makes its struct the current game, records the file it came from and
            // pushes the state that moves into the dungeon room.
            older.ExecuteAction();
            Assert.Equal(2, game.currentGameStruct.savefileID);
            Assert.Same(older.SavedGameFile, game.lastSavedGameFileLoaded);
            Assert.True(db.gameState_transitioningToDungeonRoom.IsOnStack);

            GameStruct running = game.currentGameStruct;
            game.LoadSavedGameFromFile(fileSystem.SavedGameFiles[3], LoadingSpeed.Regular);
            Assert.Same(running, game.currentGameStruct);
        }

        [Fact]
        public void QuickSaveAndLoadKeys_SaveAndReloadTheRunningGame_OnlyWhereTheStateAllowsIt()
        {
            BuildSaveScene();
            Fill(game.notificationSystem, 2);
            game.notificationSystem.divPrefab.transform.SetParent(new GameObject("Notifications").transform);
            Fill(game.devBar, 1);
            game.inputPreventer.enabled = false;

            GameStruct gameStruct = NewGameStruct();
            game.currentGameStruct = gameStruct;
            GameSaver.SaveGameImmediately(gameStruct, false, false);
            game.lastSavedGameFileLoaded = app.fileSystem.SavedGameFiles[0];

            Player player = Make<Player>(1);
            player.type = PlayerType.HumanPlayer;
            GameState romping = db.gameState_rompingThroughDungeon;
            romping.AddToStack();
            // Reads savefile 1 from disk on each call, so it shows what the last save wrote, not
            // the value held in memory.
            int SavedLevelUps() => GameStruct.NewFromUncompressedBytes(System.IO.File.ReadAllBytes(SavefilePath(1))).numberOfTimesEnemiesHaveLeveledUp;

            // A state without quick saving ignores the key.
            gameStruct.numberOfTimesEnemiesHaveLeveledUp = 5;
            player.quickSave.isDown = true;
            player.Update();
            // The key is held, but romping's allowQuickSave is still off, so the file still reads
            // 0.
            Assert.Equal(0, SavedLevelUps());

            romping.allowQuickSave = true;
            // With the flag on, one Update with the held key saves 5. The key is released right
            // after.
            player.Update();
            player.quickSave.isDown = false;
            Assert.Equal(5, SavedLevelUps());
            // The quick save leaves one notification and its own state is gone again, with romping
            // back on top.
            Assert.Single(game.notificationSystem.notifications);
            Assert.False(db.gameState_quickSaving.IsOnStack);
            Assert.Equal(romping, game.GameState);

            // Quick load reads the savefile back over the running game.
            gameStruct.numberOfTimesEnemiesHaveLeveledUp = 9;
            player.quickLoad.isDown = true;
            // Quick load is refused while allowQuickLoad is off, so the running struct stays the
            // same object.
            player.Update();
            Assert.Same(gameStruct, game.currentGameStruct);
            romping.allowQuickLoad = true;
            player.Update();
            Assert.True(db.gameState_quickLoading.IsOnStack, string.Join("\n", exceptions));
            Assert.NotSame(gameStruct, game.currentGameStruct);
            // The new current struct comes from the file, so it holds the saved 5 rather than the
            // 9 set in memory, and it is loaded at quick speed.
            Assert.Equal(5, game.currentGameStruct.numberOfTimesEnemiesHaveLeveledUp);
            Assert.Equal(LoadingSpeed.Quick, game.loadingSpeed);
        }
    }
}
