/*
 * Checks the feedback payload, session stat counting, rich presence and Steam startup, each
 * against a ServicesScene made over the test's data folder. xUnit makes a new instance of a test
 * class for each test, so the constructor gives every test its own scene. The feedback window
 * builds its payload from the current type button, the input text and the diagnostics checkmark,
 * and FullSerializer reads it back. Session counts come from LogAction, rich presence is read
 * through the Discord module's presence, and Steam startup is judged by the alert it queues.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// Feedback and session stats. The web hosts the code posts to are never contacted: the tests
    /// stop at the payload, or at the option that keeps the request from being made.
    /// </summary>
    public class WebServicesTests : GameTest
    {
        /// <summary>
        /// The scene's app, game, database, desktop platform and root object are where each test
        /// attaches its components and strings.
        /// </summary>
        readonly ServicesScene scene;

        public WebServicesTests()
        {
            scene = new ServicesScene(dataPath);
        }

        [Fact]
        public void TheFeedbackWindowBuildsTheJsonPayloadForTheChosenType()
        {
            FeedbackWindow window = new GameObject("feedback window").AddComponent<FeedbackWindow>();
            window.feedbackTypeButtons = new Button[]
            {
                new GameObject("feedback").AddComponent<Button>(),
                new GameObject("idea").AddComponent<Button>(),
                new GameObject("bug").AddComponent<Button>(),
            };
            // The second of the three buttons is current, and the payload is expected to carry the
            // idea or suggestion type.
            window.currentFeedbackTypeButton = window.feedbackTypeButtons[1];
            window.inputPrompt = new GameObject("input prompt").AddComponent<InputPrompt>();
            window.inputPrompt.text_input = new GameObject().AddComponent<Text>();
            window.inputPrompt.text_placeholder = new GameObject().AddComponent<Text>();
            window.inputPrompt.ApplyNewText("More kittens, please.");
            window.checkmark_diagnostics_scaler = new GameObject("diagnostics checkmark").AddComponent<Scaler>();
            // The diagnostics checkmark is left inactive, so the payload is built without debug
            // data.
            window.checkmark_diagnostics_scaler.gameObject.SetActive(false);
            // Only the letter is set here. The expected "1.4.2b" joins it to the numbers the
            // scene's version struct already holds.
            scene.app.version.versionStruct.letter = "b";

            GameClientFeedback feedback = window.BuildManualFeedback();
            JObject json = JObject.Parse(feedback.JsonString);

            Assert.Equal(GameClientFeedbackType.Manual_IdeaOrSuggestion, feedback.FeedbackType);
            Assert.Equal((int)GameClientFeedbackType.Manual_IdeaOrSuggestion, (int)json["feedback_type"]);
            Assert.Equal("More kittens, please.", (string)json["feedback_words"]);
            Assert.Equal("1.4.2b", (string)json["app_clientVersion"]);
            // Without debug data, numbers say -1 and texts are left out as null.
            Assert.Equal(-1, (int)json["app_platformID"]);
            Assert.Equal(-1, (int)json["bestHighScore_singleplayer"]);
            Assert.Equal(JTokenType.Null, json["file_account_base64"].Type);
            Assert.Equal(-1, (int)json["currentRomp_savedGameInfo"]["highestRoomNumberReached"]);

            // Reading the same JSON back with FullSerializer must give matching words and type.
            GameClientFeedback readBack = (GameClientFeedback)FullSerializer.Deserialize(typeof(GameClientFeedback), feedback.JsonString);
            Assert.Equal(feedback.feedback_words, readBack.feedback_words);
            Assert.Equal(feedback.FeedbackType, readBack.FeedbackType);
        }

        [Fact]
        public void SessionStatsCountTheActionsAndSendNothingWhenSharingIsOff()
        {
            Session session = new GameObject("session").AddComponent<Session>();
            session.submitter = session.gameObject.AddComponent<SessionSubmitter>();
            Option_ShareAnonymousStatsWithDev share = new GameObject("share stats").AddComponent<Option_ShareAnonymousStatsWithDev>();
            // Sharing is off before any action is logged, so the submitter must end with no web
            // request.
            share.SetEnabled(false, false);
            scene.game.option_shareAnonymousStatsWithDev = share;

            // These five count as one game started, two enemies slain, one kitten rescued and,
            // from all players dying, one game ended. No kitten is slain.
            session.LogAction(SessionActionID.StartedSingleplayerGame);
            session.LogAction(SessionActionID.SlayedEnemy);
            session.LogAction(SessionActionID.SlayedEnemy);
            session.LogAction(SessionActionID.RescuedKitten);
            session.LogAction(SessionActionID.AllPlayersDied);
            // With cheats on, nothing is logged or counted.
            scene.game.cheatLinesCanvas.gameObject.SetActive(true);
            session.LogAction(SessionActionID.SlayedEnemy);

            Assert.Equal(1, session.totalGamesStarted);
            Assert.Equal(1, session.totalGamesEnded);
            Assert.Equal(2, session.totalEnemiesSlayed);
            Assert.Equal(1, session.totalKittensRescued);
            Assert.Equal(0, session.totalKittensSlayed);
            // Each logged action is one line ending in a space and a number. Five lines means the
            // action logged with cheats on left no line, and the last line ends in the numeric
            // value of AllPlayersDied.
            string[] lines = session.ActionsForWebsite.Split('\n');
            Assert.Equal(5, lines.Length);
            Assert.EndsWith(" 1000", lines[0]);
            Assert.EndsWith(" " + (ushort)SessionActionID.AllPlayersDied, lines[4]);
            Assert.Null(session.submitter.webRequest);
        }
    }

    /// <summary>
    /// Rich presence, and the Steam platform as it is here: Steam is not running.
    /// </summary>
    public class PlatformServicesTests : GameTest
    {
        readonly ServicesScene scene;

        public PlatformServicesTests()
        {
            scene = new ServicesScene(dataPath);
        }

        /// <summary>
        /// A rich presence option with the given id, switched on. The Discord and Steam options are
        /// both made this way.
        /// </summary>
        Option_UseRichPresence AddRichPresenceOption(OptionID id)
        {
            Option_UseRichPresence option = new GameObject(id.ToString()).AddComponent<Option_UseRichPresence>();
            option.id = id;
            option.SetEnabled(true, false);
            return option;
        }

        [Fact]
        public void RichPresenceShowsWhatThePlayerIsDoingOnDiscordWhileTheOptionIsOn()
        {
            scene.desktop.richPresenceModule = scene.root.AddComponent<RichPresenceModule>();
            scene.app.discordModule = scene.root.AddComponent<DiscordModule>();
            scene.game.option_useRichPresence_discord = AddRichPresenceOption(OptionID.UseRichPresence_Discord);
            scene.game.option_useRichPresence_steam = AddRichPresenceOption(OptionID.UseRichPresence_Steam);
            scene.db.gameState_rompingThroughDungeon = scene.root.AddComponent<GameState_RompingThroughDungeon>();
            scene.AddString("RichPresence_ViewingAchievements", "Admiring trophies");
            scene.AddString("RichPresence_ViewingHighScores", "Reading scores");
            scene.AddString("RichPresence_LamentingDeath", "Lamenting death");
            scene.AddString("DungeonRoom_RoomX", "Room [number]");
            Discord.DiscordRpc.RichPresence presence = scene.app.discordModule.presence;

            // A basic presence fills only the details line, so state stays null.
            scene.desktop.richPresenceModule.SetBasicPresence(BasicPresence.ViewingAchievements);
            Assert.Equal("Admiring trophies", presence.details);
            Assert.Null(presence.state);

            scene.game.currentGameStruct = new GameStruct();
            scene.game.currentGameStruct.HighestRoomNumberReached = 12;
            // Lamenting death also fills state from the current game's highest room: 12 goes into
            // "Room [number]" to give "Room 12".
            scene.desktop.richPresenceModule.SetStatus_LamentingDeath();
            Assert.Equal("Lamenting death", presence.details);
            Assert.Equal("Room 12", presence.state);

            // With the Discord option off, the new presence is not written, so details still read
            // "Lamenting death".
            scene.game.option_useRichPresence_discord.SetEnabled(false, false);
            scene.desktop.richPresenceModule.SetBasicPresence(BasicPresence.ViewingHighScores);
            Assert.Equal("Lamenting death", presence.details);
        }

        [Fact]
        public void WithSteamNotRunningThePlatformStaysUnhookedAndPromptsToQuit()
        {
            Platform_Steam steam = scene.root.AddComponent<Platform_Steam>();
            scene.app.platform_steam = steam;
            scene.app.desktopPlatformID = PlatformID.Steam;
            scene.game._alertBox = new GameObject("alert box").AddComponent<AlertBox>();
            // An alert already on screen, so the next one waits in the queue.
            scene.game._alertBox.currentAlert = new Alert("Busy", "An earlier alert.", null);
            scene.AddString("COMMON_Warning", "Warning");
            scene.AddString("Steam_UnableToInitializeWithSteam", "Unable to initialise with Steam.");
            scene.AddString("Steam_YouMustBeSignedIntoSteamToPlayOnline", "Sign into Steam to play online.");

            // With Steam not running, startup still makes Steam the current platform and finishes,
            // but leaves it unhooked and queues an exit alert titled Warning. Its first action
            // exits to the platform, and no quit is requested until it is chosen.
            steam.StartStartingForStartup();

            Assert.Same(steam, scene.app.currentPlatform);
            Assert.True(steam.HasFinishedStartingForStartup);
            Assert.False(steam.IsHookedAndReady);
            Alert alert = Assert.Single(scene.game._alertBox.pendingAlerts);
            Assert.Equal(AlertID.ExitApp, alert.id);
            Assert.Equal("Warning", alert.title);
            Assert.StartsWith("Unable to initialise with Steam.", alert.description);
            Assert.IsType<Action_ExitToPlatform>(alert.actionA);
            Assert.False(PlayerLoop.QuitRequested);

            // Startup waits at the prompt: no savefile folder, no cloud, no online play.
            Assert.False(steam.IsReadyToCreateSavefileDirectory);
            Assert.False(steam.UsesAsyncFileManager);
            Assert.False(steam.UserIsAllowedToPlayOnline);
            Assert.Equal("Sign into Steam to play online.", steam.NotAllowedToPlayOnlineReason);
            // The in-game achievement banner is still shown for the first task while Steam is
            // unhooked.
            Assert.True(steam.ShouldShowInGameAchievementBannerForTask(scene.db.list_tasks[0]));
        }
    }
}
