/*
 * Drives a singleplayer main-story death through the game over screen, the high score board and
 * the music player, on the scene the menu and input tests build. BuildGameOverScene runs first in
 * each test. It fills the screen, the board and the music player, registers one music database
 * track, and makes one human player whose player struct and room sit in the GameStruct that
 * becomes the current game. Seconds then advances the player loop in quarter-second frames. The
 * first test follows the account, its file on disk and the game state stack, and the second
 * follows which clip the music player ends on.
 */
using System.IO;
using LiteNetLib.Utils;
using UnityEngine;
using Xunit;
using static Tallowmere2.Tests.MenusInputScene;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// Death and game over: the game-over screen records the run's high score and hands on to the
    /// high score board, the board's order, and the singleplayer respawn an Ankh gives, in the
    /// scene the menu and input tests build.
    /// </summary>
    public class GameOverTests : MenusInputTest
    {
        /// <summary>
        /// Set by BuildGameOverScene, then read by the tests that follow it.
        /// </summary>
        Player player;
        GameStruct gameStruct;

        void BuildGameOverScene()
        {
            BuildScene();
            game.cheatLinesCanvas.gameObject.SetActive(false);
            Make<Session>(1);
            var skullToken = Make<InventoryItemProfile>(0);
            skullToken.simpleItemID = InventoryItemID.SimpleItem_SkullToken;
            db.dict_simpleItemProfiles.Add(skullToken.simpleItemID, skullToken);
            Fill(game.youHaveDied, 2);
            // The screen's panels list is filled by hand with its three stat panels; the first
            // test later reads the rooms-cleared text and the time-played panel's active state.
            foreach (GameOverTextPanel panel in new[] { game.youHaveDied.panel_roomsCleared, game.youHaveDied.panel_enemiesSlain, game.youHaveDied.panel_timePlayed })
            {
                game.youHaveDied.panels.Add(panel);
            }
            Fill(game.highScoreCanvas, 2);
            Fill(game.musicPlayer, 1);
            // The game loads its music database first; a scene's track borrows its clip from there.
            var databaseTrack = Make<MusicTrack>(0);
            databaseTrack.parentScene = MusicTrackParentScene.MusicDatabase;
            databaseTrack.transform.SetParent(new GameObject("Tracks").transform);
            var musicDatabaseObject = new GameObject("MusicDatabase");
            // The object is inactive while its containers are set, since Unity delays a
            // component's Awake on an inactive object until it is activated, so MusicDatabase
            // wakes with its containers already in place.
            musicDatabaseObject.SetActive(false);
            musicDatabaseObject.AddComponent<MusicDatabase>().containers = new[] { databaseTrack.transform.parent };
            musicDatabaseObject.SetActive(true);
            Fill(game.highScoreCanvas.rowPrefab, 1);
            game.highScoreCanvas.rowPrefab.transform.SetParent(new GameObject("Rows").transform);
            // Called by hand once the row prefab is filled and parented, since the scene wakes no
            // game objects for the board.
            game.highScoreCanvas.OnGameAwake();
            Fill(db.database2.gameState_transitioningFromGameOverToHighScores, 1);
            // One second, so the first test's 0.75 s and 1.25 s waits take the transition off the
            // stack only in the second wait.
            db.database2.gameState_transitioningFromGameOverToHighScores.duration = 1f;

            player = Make<Player>(1);
            player.type = PlayerType.HumanPlayer;
            game.activeHumanPlayers.Add(player);
            var gameMode = Make<GameMode_MainStory>(0);
            gameMode.id = GameModeID.MainStory;
            gameStruct = new GameStruct { gameMode = gameMode, gameSetupMode = GameSetupMode.Singleplayer };
            var playerStruct = new PlayerStruct(NetID.zero, null, default, 0ul, null);
            // The player struct gets a master net ID before it is inserted into the same database
            // that the game struct's room is added to.
            playerStruct.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
            gameStruct.netIDDatabase.InsertPlayerStruct(playerStruct);
            gameStruct.CurrentDungeonRoomNetID = EventsScene.AddRoom(gameStruct, 0).netID;
            game.currentGameStruct = gameStruct;
        }

        static void Seconds(float seconds)
        {
            // Each frame is 0.25 s, and the loop runs while t is below the target, so 6 s is 24
            // frames, 3.5 s is 14, 1.25 s is 5 and 0.75 s is 3.
            for (float t = 0f; t < seconds; t += 0.25f) PlayerLoop.RunFrame(0.25f);
        }

        /// <summary>A track holding its own clip, as a scene's track can.</summary>
        static MusicTrack Track(string name)
        {
            MusicTrack track = Make<MusicTrack>(0);
            // The private audioClip field is set by reflection, so this track plays its own clip
            // instead of borrowing one from the music database.
            typeof(MusicTrack).GetField("audioClip", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(track, new AudioClip { name = name });
            return track;
        }

        /// <summary>
        /// The 1 in second place matches the board ID HighScoreBoardID(MainStory, 1) that the first
        /// test reads.
        /// </summary>
        static HighScore Score(ushort rooms, float seconds) => new HighScore(GameModeID.MainStory, 1, rooms, 0, 0, seconds, 1);

        [Fact]
        public void GameOver_RecordsTheRunsHighScore_RevealsTheStats_AndHandsOnToTheHighScores()
        {
            BuildGameOverScene();
            // A 9-room score is already on the board, so the run's 5 rooms rank second and land at
            // index 1.
            game.account.AddHighScore(Score(9, 100f), out _);
            GameOverScreen screen = game.youHaveDied;

            // As Creature.Die does when the last player creature dies offline.
            gameStruct.OnAllPlayersDied();
            // 12 enemies slain and 5 rooms cleared, as the assertions below read them back.
            screen.OnAllPlayerCreaturesDied(12, 5, 300f);

            var boardID = new HighScoreBoardID(GameModeID.MainStory, 1);
            HighScore recorded = game.account.GetHighScoreBoard(boardID).scores[1];
            Assert.Equal(5, recorded.totalRoomsCleared);
            Assert.Equal(12u, recorded.totalEnemiesSlain);
            Assert.Equal(1, screen.highScoreRowIndex);
            Assert.Equal(1u, game.account.totalDeaths);
            Assert.Equal(1, Session.Global.totalGamesEnded);
            // The account on disk has it too.
            var onDisk = new Account(new NetDataReader(System.IO.File.ReadAllBytes(Path.Combine(dataPath, "Account.t2"))));
            Assert.Equal(2, onDisk.GetHighScoreBoard(boardID).scores.Count);
            Assert.Equal(db.database2.gameState_gameOverScreen, game.GameState);

            // 24 frames are enough for the stat panels to reveal and the screen to reach Visible.
            Seconds(6f);
            Assert.Equal(YouHaveDiedState.Visible, screen.state);
            Assert.Equal("5", screen.panel_roomsCleared.text_amount.text);
            Assert.True(screen.panel_timePlayed.gameObject.activeSelf);

            player.menusGoForward.isDown = true;
            screen.ProcessInputForYouHaveDied(player);
            // Three frames after the forward press, the game over state is already off the stack.
            Seconds(0.75f);

            Assert.False(db.database2.gameState_gameOverScreen.IsOnStack);
            HighScoreCanvas board = game.highScoreCanvas;
            Assert.Equal(HighScoreCanvasMode.GameOverMode, board.mode);
            // The board shows the new score's row in green.
            Assert.Equal(1, db.database2.gameState_transitioningFromGameOverToHighScores.greenRowIndex);
            Assert.True(board.gameObject.activeSelf);
            // This brings the transition to two seconds in all, past its one-second duration, and
            // the board's viewing state replaces it.
            Seconds(1.25f);
            Assert.False(db.database2.gameState_transitioningFromGameOverToHighScores.IsOnStack);
            Assert.Equal(db.database2.gameState_viewingHighScoreCanvas, game.GameState);
        }

        [Fact]
        public void TheSadHarpPlays_EvenWhenTheTrackThatACrossfadeStartedHasEnded()
        {
            BuildGameOverScene();
            MusicPlayer musicPlayer = game.musicPlayer;
            // Looping keeps the dungeon and boss clips from ending while their crossfade runs.
            musicPlayer.audioSource.loop = true;
            MusicTrack dungeonTrack = Track("dungeon"), bossTrack = Track("boss"), sadHarp = Track("sad harp");
            game.youHaveDied.musicTrack_sadHarp = sadHarp;
            dungeonTrack.PlayMusicTrack();
            bossTrack.PlayMusicTrack();
            Seconds(3.5f);
            Assert.Same(bossTrack.AudioClip, musicPlayer.audioSource.clip);

            // The boss track doesn't loop, and ends while the player sleeps after the crossfade.
            musicPlayer.audioSource.loop = false;
            sadHarp.PlayMusicTrack();
            // One frame is enough for the sad harp to become the current track and its clip the
            // source's clip.
            Seconds(0.25f);

            Assert.Same(sadHarp, musicPlayer.currentMusicTrack);
            Assert.Same(sadHarp.AudioClip, musicPlayer.audioSource.clip);
        }
    }
}
