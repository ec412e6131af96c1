/*
 * Builds a small service scene and checks the account's task tracking: an App with version, file
 * system and desktop platform, a Database with its task list, and a Game with a fresh account.
 * Account events complete tasks, show or queue the achievement banner, write the account file, and
 * survive a reload from that file or a reset. Each test gets a new ServicesScene from its
 * constructor. It then registers only the task profiles, banner and notification objects it needs
 * through the helpers, which write into scene.db and scene.game and so must run after the
 * constructor.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// The part of the scene the services need: App on the generic desktop platform with its file
    /// system, Database with the task list built as Database does, Game with an account, and the
    /// strings a test registers.
    /// </summary>
    internal sealed class ServicesScene
    {
        public readonly GameObject root = new GameObject("scene");
        public readonly App app;
        public readonly Database db;
        public readonly Game game;
        public readonly Platform_GenericDesktop desktop;

        /// <summary>
        /// Steps run in this order: the version numbers, file system and platform are set before
        /// app.OnAwake; Database.Global and the skull-token profile are in place before
        /// Task.RebuildTasksForDatabase fills dict_tasks; and Game.Global and the cheat-lines
        /// canvas are set before the account is created.
        /// </summary>
        public ServicesScene(string dataPath)
        {
            // CreateDirectory does nothing when the folder already exists, so a dataPath that is
            // already there is fine.
            Directory.CreateDirectory(dataPath);
            app = root.AddComponent<App>();
            app.version = root.AddComponent<Version>();
            app.version.versionStruct.bigNumber = 1;
            app.version.versionStruct.mediumNumber = 4;
            app.version.versionStruct.littleNumber = 2;
            app.fileSystem = root.AddComponent<FileSystem>();
            desktop = root.AddComponent<Platform_GenericDesktop>();
            app.platform_genericDesktop = desktop;
            app.OnAwake();

            db = root.AddComponent<Database>();
            Database.Global = db;
            db.database2 = root.AddComponent<Database2>();
            db.defaultLanguage = root.AddComponent<Language>();
            db.defaultLanguage.id = LanguageID.English;
            db.dict_simpleItemProfiles.Add(InventoryItemID.SimpleItem_SkullToken, new GameObject("skull token").AddComponent<InventoryItemProfile>());
            Task.RebuildTasksForDatabase(db);

            game = root.AddComponent<Game>();
            Game.Global = game;
            GameObject cheats = new GameObject("cheat lines");
            cheats.SetActive(false);
            game.cheatLinesCanvas = cheats.AddComponent<CheatLinesCanvas>();
            game.account = Account.NewAccount();
        }

        public LanguageString AddString(string stringID, string english)
        {
            // Uses the dictionary indexer, so registering the same ID twice replaces the earlier
            // string instead of throwing.
            LanguageString languageString = new GameObject(stringID).AddComponent<LanguageString>();
            languageString.english = english;
            db.dict_stringIDs_languageStrings[stringID] = languageString;
            return languageString;
        }

        /// <summary>The task's inspector texts, as the task profile container holds them.</summary>
        public void AddTaskProfile(TaskID taskID, string name)
        {
            // Registers three strings: the name under itself as both ID and English, and the
            // descriptions under name plus " pre" and " post". For example, "Cat Herder" gives the
            // IDs "Cat Herder", "Cat Herder pre" and "Cat Herder post". The banner asserts look
            // for the name and "Done it.".
            TaskProfile profile = new GameObject(name).AddComponent<TaskProfile>();
            profile.taskID = taskID;
            profile.languageString_name = AddString(name, name);
            profile.languageString_preEarnedDescription = AddString(name + " pre", "Do it.");
            profile.languageString_postEarnedDescription = AddString(name + " post", "Done it.");
            // Dictionary.Add throws on a TaskID that is already there, so each task profile can be
            // added only once per scene.
            db.dict_taskProfiles.Add(taskID, profile);
        }

        /// <summary>The achievement banner canvas with its banner, as the scene holds them.</summary>
        public AchievementBanner AddAchievementBanner()
        {
            // Each banner field gets a component on its own new GameObject, and none of these
            // objects are parented.
            AchievementBannerCanvas canvas = new GameObject("achievement banner canvas").AddComponent<AchievementBannerCanvas>();
            AchievementBanner banner = new GameObject("banner").AddComponent<AchievementBanner>();
            banner.text_achievementEarned = new GameObject().AddComponent<Text>();
            banner.text_titleAndDescription_hidden = new GameObject().AddComponent<Text>();
            banner.text_titleAndDescription_visible = new GameObject().AddComponent<Text>();
            banner.rectTransform_titleAndDescription_visible = new GameObject().AddComponent<RectTransform>();
            banner.rectTransformForPadding = new GameObject().AddComponent<RectTransform>();
            banner.image = new GameObject().AddComponent<Image>();
            banner.canvasGroup = new GameObject().AddComponent<CanvasGroup>();
            banner.positionLerper = new GameObject().AddComponent<AnchoredPositionLerper>();
            banner.positionLerper.rectTransform = new GameObject().AddComponent<RectTransform>();
            // The canvas keeps its banner in a non-public instance field named banner, so it is
            // set by reflection. If that field is renamed, GetField returns null and this line
            // throws.
            typeof(AchievementBannerCanvas).GetField("banner", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(canvas, banner);
            game.achievementBannerCanvas = canvas;
            // OnAppAwake is called only after the canvas is on game.achievementBannerCanvas and
            // already holds its banner.
            canvas.OnAppAwake();
            return banner;
        }

        /// <summary>The notification system with its row prefab, and the alert box.</summary>
        public NotificationSystem AddNotificationsAndAlertBox()
        {
            // The alert box and its game state are set up here next to the notifications; the
            // reset test is the only one that calls this helper.
            game._alertBox = new GameObject("alert box").AddComponent<AlertBox>();
            db.gameState_viewingAlertBox = new GameObject("viewing alert box").AddComponent<GameState_ViewingAlertBox>();
            NotificationSystem system = new GameObject("notifications").AddComponent<NotificationSystem>();
            system.canvas = new GameObject("canvas").AddComponent<Canvas>();
            NotificationDiv div = new GameObject("div").AddComponent<NotificationDiv>();
            // The row prefab is parented under the canvas, and each of its fields gets its own
            // child GameObject through Child<T>.
            div.transform.SetParent(system.canvas.transform);
            div.image = Child<Image>(div);
            div.text_title = Child<Text>(div);
            div.textComponent = Child<Text>(div);
            div.hiddenTextComponent = Child<Text>(div);
            div.canvasGroup = Child<CanvasGroup>(div);
            div.rectTransform = Child<RectTransform>(div);
            div.topLeftPoint = Child<RectTransform>(div);
            div.bottomLeftPoint = Child<RectTransform>(div);
            div.image_titleBackground_top = Child<Image>(div);
            div.image_titleBackground_bottom = Child<Image>(div);
            div.image_bottomGlow = Child<Image>(div);
            div.whiteOverlay = Child<Image>(div);
            system.divPrefab = div;
            game.notificationSystem = system;
            return system;
        }

        /// <summary>
        /// Creates a GameObject named after the component type and parents it to the given
        /// component's transform through SetParent(p), which keeps the world position. It then
        /// returns the added component.
        /// </summary>
        static T Child<T>(Component parent) where T : Component
        {
            GameObject child = new GameObject(typeof(T).Name);
            child.transform.SetParent(parent.transform);
            return child.AddComponent<T>();
        }

        /// <summary>
        /// Worked out from Application.persistentDataPath each time it is read, not from the
        /// dataPath passed to the constructor.
        /// </summary>
        public string AccountFilePath => Path.Combine(Application.persistentDataPath, "Account.t2");
    }

    public class AchievementTests : GameTest
    {
        readonly ServicesScene scene;

        public AchievementTests()
        {
            // dataPath comes from GameTest. xUnit makes a new instance for each test, so no scene
            // or task progress carries over between tests.
            scene = new ServicesScene(dataPath);
        }

        [Fact]
        public void OneOffTaskCompletesOnceShowsItsBannerAndIsSaved()
        {
            scene.AddTaskProfile(TaskID.OneOff_HealFromLadyT, "Lady's Blessing");
            AchievementBanner banner = scene.AddAchievementBanner();
            // The Task itself was built in the constructor by RebuildTasksForDatabase;
            // AddTaskProfile only added its profile and strings.
            Task task = scene.db.dict_tasks[TaskID.OneOff_HealFromLadyT];
            Assert.False(task.IsCompleted);

            scene.game.account.OnPerformedOneOffTask(TaskID.OneOff_HealFromLadyT);

            Assert.True(task.IsCompleted);
            TaskProgress progress = scene.game.account.dict_taskProgress[TaskID.OneOff_HealFromLadyT];
            int completedAt = progress.unixTimestamp_dateCompleted;
            // A Unix timestamp above zero shows a completion time was written. The round-trip test
            // checks that a task not yet completed keeps 0.
            Assert.True(completedAt > 0);
            // The first earned task is shown at once, so the banner starts BecomingVisible and
            // nothing waits in tasksToShow.
            Assert.Equal(AchievementBannerState.BecomingVisible, banner.state);
            Assert.Contains("Lady's Blessing", banner.text_titleAndDescription_visible.text);
            Assert.Contains("Done it.", banner.text_titleAndDescription_visible.text);
            Assert.True(System.IO.File.Exists(scene.AccountFilePath));

            // Doing it again changes nothing and queues no second banner.
            scene.game.account.OnPerformedOneOffTask(TaskID.OneOff_HealFromLadyT);
            // The count stays at 1, and the completion timestamp below keeps its first value.
            Assert.Equal(1, task.CurrentValue);
            Assert.Equal(completedAt, progress.unixTimestamp_dateCompleted);
            Assert.Empty(scene.game.achievementBannerCanvas.tasksToShow);
        }

        [Fact]
        public void GameOversCountForTheirOwnModeAndStopAtTheMaximum()
        {
            // Only the singleplayer task gets a profile; the couch-coop and any-mode tasks still
            // exist in dict_tasks and their counts are read without one.
            scene.AddTaskProfile(TaskID.GameOver_100Deaths_Singleplayer, "Fifty Deaths");
            AchievementBanner banner = scene.AddAchievementBanner();
            Database db = scene.db;
            Task singleplayer = db.dict_tasks[TaskID.GameOver_100Deaths_Singleplayer];
            Task couchCoop = db.dict_tasks[TaskID.GameOver_100Deaths_CouchCoop];
            Task anyMode = db.dict_tasks[TaskID.GameOver_1000Deaths];

            // After 49 game overs the task is one short of the 50 that completes it, as the
            // asserts below show, so no banner has started.
            for (int i = 0; i < 49; i++) scene.game.account.OnGameOver(GameSetupMode.Singleplayer);
            Assert.Equal(49, singleplayer.CurrentValue);
            Assert.False(singleplayer.IsCompleted);
            Assert.Equal(AchievementBannerState.Null, banner.state);

            // The 50th game over completes the task; the 51st must not push CurrentValue past 50.
            scene.game.account.OnGameOver(GameSetupMode.Singleplayer);
            scene.game.account.OnGameOver(GameSetupMode.Singleplayer);

            Assert.Equal(50, singleplayer.CurrentValue);
            Assert.True(singleplayer.IsCompleted);
            Assert.Equal(AchievementBannerState.BecomingVisible, banner.state);
            // The banner for this completion is shown directly, so the queue stays empty.
            Assert.Empty(scene.game.achievementBannerCanvas.tasksToShow);
            Assert.Equal(0, couchCoop.CurrentValue);
            // The any-mode count takes all 51 singleplayer game overs; 51 / 1000 gives the 0.051
            // PercentageDone, compared to 4 decimal places.
            Assert.Equal(51, anyMode.CurrentValue);
            Assert.Equal(0.051f, anyMode.PercentageDone, 4);
        }

        [Fact]
        public void TaskProgressRoundTripsThroughTheAccountFile()
        {
            scene.AddTaskProfile(TaskID.OneOff_Rescue9Kittens, "Cat Herder");
            scene.AddAchievementBanner();
            Account account = scene.game.account;
            account.OnPerformedOneOffTask(TaskID.OneOff_Rescue9Kittens);
            // Three blocked hits add ShieldMastery progress of 3 without completing it, which
            // gives the account a second progress entry.
            for (int i = 0; i < 3; i++) account.OnBlockedDamage();
            int completedAt = account.dict_taskProgress[TaskID.OneOff_Rescue9Kittens].unixTimestamp_dateCompleted;

            // The next session loads the file from disk and imports the account from it.
            byte[] bytes = System.IO.File.ReadAllBytes(scene.AccountFilePath);
            // A fresh FileSystem replaces the app's, so the import below can see only the one file
            // built from the saved bytes.
            scene.app.fileSystem = scene.root.AddComponent<FileSystem>();
            scene.app.fileSystem.AddOrReplaceFile(new File("Account", FileType.Account, bytes), false, out _);
            scene.game.ImportAccountFromFileSystem();

            // The import puts a new Account object on the game instead of updating the old one.
            Assert.NotSame(account, scene.game.account);
            // Exactly the two tasks touched before saving come back: the kittens one-off and
            // ShieldMastery.
            Assert.Equal(2, scene.game.account.dict_taskProgress.Count);
            TaskProgress kittens = scene.game.account.dict_taskProgress[TaskID.OneOff_Rescue9Kittens];
            Assert.Equal(1, kittens.currentValue);
            Assert.Equal(completedAt, kittens.unixTimestamp_dateCompleted);
            TaskProgress blocks = scene.game.account.dict_taskProgress[TaskID.ShieldMastery];
            Assert.Equal(3, blocks.currentValue);
            Assert.Equal(0, blocks.unixTimestamp_dateCompleted);
            // Loading also marks the database's Task as completed, not just the progress record.
            Assert.True(scene.db.dict_tasks[TaskID.OneOff_Rescue9Kittens].IsCompleted);
        }

        [Fact]
        public void ResettingAchievementsClearsProgressOnDiskAndNotifies()
        {
            scene.AddTaskProfile(TaskID.OneOff_HealFromLadyT, "Lady's Blessing");
            AchievementBanner banner = scene.AddAchievementBanner();
            NotificationSystem notifications = scene.AddNotificationsAndAlertBox();
            // The reset notification is looked up under this ID, and its English text is what the
            // single notification's description must equal.
            scene.AddString("Achievement_ResetAchievements_Done_Short", "Achievements reset.");
            Task task = scene.db.dict_tasks[TaskID.OneOff_HealFromLadyT];
            scene.game.account.OnPerformedOneOffTask(TaskID.OneOff_HealFromLadyT);
            for (int i = 0; i < 3; i++) scene.game.account.OnBlockedDamage();

            new Action_ResetTaskProgress().ExecuteAction();

            Assert.Empty(scene.game.account.dict_taskProgress);
            Assert.Equal("Achievements reset.", Assert.Single(notifications.notifications).description);
            // Reads the saved file back through a NetDataReader into a new Account, so the empty
            // progress is checked on disk and not only in memory.
            Account onDisk = new Account(new LiteNetLib.Utils.NetDataReader(System.IO.File.ReadAllBytes(scene.AccountFilePath)));
            Assert.Empty(onDisk.dict_taskProgress);
            Assert.False(task.IsCompleted);

            // Once reset, the task can be earned again.
            banner.state = AchievementBannerState.Null;
            scene.game.account.OnPerformedOneOffTask(TaskID.OneOff_HealFromLadyT);
            Assert.True(task.IsCompleted);
            Assert.Equal(AchievementBannerState.BecomingVisible, banner.state);
        }
    }
}
