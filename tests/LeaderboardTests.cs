/*
 * Checks how Leaderboard builds its Steam board ID, sort method and display type from version,
 * mode, player count, attack mode, room and date. It also checks how LeaderboardEntry reads a
 * downloaded row and its detail ints, and how a Steam entry submitter treats speedrun rooms and
 * entries while Steam is not running. Each test gets a ServicesScene built under GameTest's
 * dataPath in the constructor.
 */
using Steamworks;
using UnityEngine;
using Xunit;

namespace Tallowmere2.Tests
{
    public class LeaderboardTests : GameTest
    {
        readonly ServicesScene scene;

        public LeaderboardTests()
        {
            // xUnit builds a new test object per test, so each test starts from a fresh scene.
            scene = new ServicesScene(dataPath);
        }

        [Fact]
        public void TheBoardBrowsedFirstIsTheBoardAFinishedSingleplayerRunGoesTo()
        {
            // Patch versions share one board: 1.4.0 and 1.4.2 both browse "v:1.4".
            Version patch = scene.root.AddComponent<Version>();
            // Only the major and minor numbers are set; the rest stay at their defaults. Both this
            // version and the app's own are in the list before the category wakes.
            patch.versionStruct.bigNumber = 1;
            patch.versionStruct.mediumNumber = 4;
            scene.db.database2.versions.Add(patch);
            scene.db.database2.versions.Add(scene.app.version);
            Category_Leaderboards category = scene.root.AddComponent<Category_Leaderboards>();
            // OnAwake sets the category up from the database's version list. Its default filters
            // then give the board read on the next line.
            category.OnAwake();

            Leaderboard browsed = category.LeaderboardFromFilters;

            // The board GameState_TransitioningFromGameOverToHighScores submits a one-player run to.
            Leaderboard submitted = new Leaderboard(scene.app.version.versionStruct, GameModeID.MainStory, GameSetupMode.Singleplayer, 1,
                LeaderboardAttackMode.RoomAttack, 0, LeaderboardDateType.NoDate, null);
            // Each segment is a key and a number: version, game mode, setup mode, player count,
            // attack mode. A room attack board with no date adds nothing further.
            Assert.Equal("v:1.4 gm:1 gsm:1 p:1 am:1", browsed.steamLeaderboardID);
            Assert.Equal(submitted.steamLeaderboardID, browsed.steamLeaderboardID);
            // A room attack board ranks the highest score first and shows it as a plain number.
            Assert.Equal(ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, browsed.SteamSortMethod);
            Assert.Equal(ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric, browsed.SteamDisplayType);
        }

        [Fact]
        public void OnlyTimeAttackBoardsAreSplitByRoomAndTheyRankTheLowestTimeFirst()
        {
            VersionStruct version = scene.app.version.versionStruct;
            // This board is time attack, couch co-op, three players, room 20, daily. The expected
            // ID therefore reads gsm:2, p:3, am:2, and then the room and a dd date segment.
            Leaderboard speedrun = new Leaderboard(version, GameModeID.MainStory, GameSetupMode.CouchCoop, 3,
                LeaderboardAttackMode.TimeAttack, 20, LeaderboardDateType.Daily, "2024-05-06");
            // Room 20 is passed here too, but the expected ID has no rt segment, because only time
            // attack boards carry the room. A weekly date becomes a wd segment.
            Leaderboard rooms = new Leaderboard(version, GameModeID.MainStory, GameSetupMode.NetworkCoop, 2,
                LeaderboardAttackMode.RoomAttack, 20, LeaderboardDateType.Weekly, "2024-05-06");

            Assert.Equal("v:1.4 gm:1 gsm:2 p:3 am:2 rt:20 dd:2024-05-06", speedrun.steamLeaderboardID);
            // Time attack ranks ascending and shows the score as a time in seconds, so the lowest
            // time comes first.
            Assert.Equal(ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, speedrun.SteamSortMethod);
            Assert.Equal(ELeaderboardDisplayType.k_ELeaderboardDisplayTypeTimeSeconds, speedrun.SteamDisplayType);
            Assert.Equal("v:1.4 gm:1 gsm:3 p:2 am:1 wd:2024-05-06", rooms.steamLeaderboardID);
        }

        [Fact]
        public void ADownloadedEntryReadsItsTimeOnlyFromTheDetailsTheSubmitterWrites()
        {
            Leaderboard board = new Leaderboard(scene.app.version.versionStruct, GameModeID.MainStory, GameSetupMode.Singleplayer, 1,
                LeaderboardAttackMode.RoomAttack, 0, LeaderboardDateType.NoDate, null);
            // m_cDetails = 2 says that two detail ints came with the entry. Setting it to 0 later
            // makes the same array count as empty.
            LeaderboardEntry_t steamEntry = new LeaderboardEntry_t { m_nScore = 23, m_nGlobalRank = 4, m_cDetails = 2, m_steamIDUser = new CSteamID(77) };

            // Room Attack uploads { 1, seconds elapsed }.
            LeaderboardEntry entry = new LeaderboardEntry(board, steamEntry, new int[] { 1, 754 });
            Assert.Equal(23, entry.score);
            Assert.Equal(4, entry.globalRank);
            Assert.Equal(77ul, entry.steamUser.m_SteamID);
            Assert.Equal(754, entry.secondsElapsed);

            // A first detail other than 1 is not a Room Attack upload, so secondsElapsed stays 0
            // even though 754 is present.
            Assert.Equal(0, new LeaderboardEntry(board, steamEntry, new int[] { 2, 754 }).secondsElapsed);
            steamEntry.m_cDetails = 0;
            Assert.Equal(0, new LeaderboardEntry(board, steamEntry, new int[] { 1, 754 }).secondsElapsed);
        }

        [Fact]
        public void EntriesAreNotQueuedWhileSteamIsNotRunning()
        {
            Platform_Steam steam = scene.root.AddComponent<Platform_Steam>();
            scene.app.platform_steam = steam;
            scene.app.desktopPlatformID = PlatformID.Steam;
            LeaderboardEntrySubmitter submitter = scene.root.AddComponent<LeaderboardEntrySubmitter_Steam>();
            steam.leaderboardEntrySubmitters = new LeaderboardEntrySubmitter[] { submitter };
            // The submitter starts disabled. If it stays disabled after SubmitEntry, that shows no
            // entry was queued for it to send.
            submitter.enabled = false;
            // The platform does use leaderboards, so the submitter itself must be what keeps the
            // entry from being queued.
            Assert.True(scene.app.currentPlatform.UsesLeaderboards);

            // Speedrun boards exist for rooms 10 to 60 in tens.
            Assert.True(submitter.RoomNumberReachedIsEligibleForSpeedrunLeaderboards(10));
            Assert.True(submitter.RoomNumberReachedIsEligibleForSpeedrunLeaderboards(60));
            // Rooms between the tens, such as 15, and rooms past 60, such as 70, are not eligible.
            Assert.False(submitter.RoomNumberReachedIsEligibleForSpeedrunLeaderboards(15));
            Assert.False(submitter.RoomNumberReachedIsEligibleForSpeedrunLeaderboards(70));

            Leaderboard board = new Leaderboard(scene.app.version.versionStruct, GameModeID.MainStory, GameSetupMode.Singleplayer, 1,
                LeaderboardAttackMode.RoomAttack, 0, LeaderboardDateType.NoDate, null);
            submitter.SubmitEntry(new LeaderboardEntry(board, 12, 600));
            Assert.False(submitter.enabled);
        }
    }
}
