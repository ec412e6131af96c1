/*
 * Builds the game's launch scene by hand and checks that Startup reaches the title screen, with
 * its settings, account and language, and that the exit and return-to-title prompts end where they
 * should. LaunchScene wires each component under an inactive root, wakes the singletons in a fixed
 * order, and then hands control to Startup's LateUpdate one call per frame. The LaunchTest base
 * records engine-wide values when each test object is built and puts them back on dispose. The
 * tests write LocalSettings.ini under persistentDataPath before the scene is built, because the
 * launch reads it during its phases.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// The parts of the scene that the launch, the options, the language and the way out touch:
    /// Startup and the components it wakes, on the generic desktop platform. Startup.Awake has each
    /// of them wake itself through OnAwake, which needs the whole scene's content (prefabs and
    /// tables); here the singletons are set the way those OnAwakes set them, the options are
    /// registered and reset as Game.OnAwake does with the children of its option container, and the
    /// platform lists its resolutions as Awake has it do. Frame() then runs Startup's LateUpdate,
    /// one phase step per frame, as the host does. The objects sit under an inactive root, so the
    /// host neither wakes nor updates them (the menus, buttons and title animation would need the
    /// rest of the scene); a test adds what must run on its frames with Run().
    /// </summary>
    internal sealed class LaunchScene
    {
        /// <summary>
        /// Every field is assigned once in the constructor. Tests reach the scene only through
        /// these fields, so what each refers to must stay wired exactly as the game expects.
        /// </summary>
        public readonly Startup startup;
        public readonly App app;
        public readonly Platform_GenericDesktop platform;
        public readonly Device device;
        public readonly Database db;
        public readonly Database2 db2;
        public readonly Game game;
        public readonly TitleScreen titleScreen;
        public readonly Language english, french;
        public readonly Option_UIScale uiScale;
        public readonly Option_MusicVolume musicVolume;
        public readonly Option_TargetFramerate targetFramerate;
        public readonly Option_QuickHeal_ShowButton_HealthPercentageThreshold quickHealThreshold;

        /// <summary>
        /// This is the inactive root. Every object that Add makes is parented here before its
        /// component exists, so the host never calls Awake, OnEnable or Update on it.
        /// </summary>
        readonly Transform held = new GameObject("Scene").transform;
        /// <summary>
        /// LateUpdate is non-public, so it is found by reflection. The lookup is done once for all
        /// scenes, because the method belongs to the type and not to an instance.
        /// </summary>
        static readonly MethodInfo lateUpdate = typeof(Startup).GetMethod("LateUpdate", BindingFlags.Instance | BindingFlags.NonPublic);

        public LaunchScene()
        {
            // A launch is a new process: nothing of an earlier one is awake.
            App.Global = null;
            // The globals are static and would otherwise still point at the previous test's
            // objects, so code that checks them would find a stale launch.
            Device.Global = null;
            Database.Global = null;
            Game.Global = null;
            // This must come before the first Add. A component added while its object is active in
            // the hierarchy is woken by the host at once.
            held.gameObject.SetActive(false);
            startup = Add<Startup>("Startup");

            app = Add<App>("App");
            app.version = Add<Version>("Version");
            app.fileSystem = Add<FileSystem>("FileSystem");
            // Assigning both names at once keeps the test's handle and App's field on the same
            // platform object. userCanExitGame is the flag the exit prompt test depends on.
            platform = app.platform_genericDesktop = Add<Platform_GenericDesktop>("Platform_GenericDesktop");
            platform.userCanExitGame = true;
            device = Add<Device>("Device");
            device.mouse = Add<Mouse>("Mouse");

            db = Add<Database>("Database");
            db2 = db.database2 = Add<Database2>("Database2");
            db2.tabGroup_progress = Add<TabGroup>("TabGroup_Progress");
            db2.gameState_sellingItemToMerchantOnline = Add<GameState_SellingItemToMerchantOnline>("GameState_SellingItemToMerchantOnline");
            db2.gameState_purchasingItemFromMerchantOnline = Add<GameState_PurchasingItemFromMerchantOnline>("GameState_PurchasingItemFromMerchantOnline");
            db.gameState_downloadingLanguage = Add<GameState_DownloadingLanguage>("GameState_DownloadingLanguage");
            db.gameState_showingTitleScreen = Add<GameState_ShowingTitleScreen>("GameState_ShowingTitleScreen");
            db.gameState_usingMainMenu = Add<GameState_UsingMainMenu>("GameState_UsingMainMenu");
            db.gameState_rompingThroughDungeon = Add<GameState_RompingThroughDungeon>("GameState_RompingThroughDungeon");
            db.gameState_viewingAlertBox = Add<GameState_ViewingAlertBox>("GameState_ViewingAlertBox");
            // The same object is registered under db.languages by AddLanguage and then named both
            // the English language and the default one. The French-fallback test relies on that
            // default.
            english = AddLanguage("English", LanguageID.English, SystemLanguage.English);
            french = AddLanguage("French", LanguageID.French, SystemLanguage.French);
            db.language_english = db.defaultLanguage = english;
            var skullToken = Add<InventoryItemProfile>("SkullToken");
            skullToken.simpleItemID = InventoryItemID.SimpleItem_SkullToken;
            // The dictionary is keyed by simpleItemID, so the ID must be set before the Add. A
            // second profile with the same ID would throw.
            db.dict_simpleItemProfiles.Add(skullToken.simpleItemID, skullToken);
            db.soundEffectInstancePrefab = Wire(Add<SoundEffectInstance>("SoundEffectInstance"), "audioSource");

            game = Add<Game>("Game");
            game.category_play_load = Add<Category_Play_Load>("Category_Play_Load");
            game.categoryContainer = Add<Transform>("Categories");
            game.cheatLinesCanvas = Add<CheatLinesCanvas>("CheatLinesCanvas");
            game.cheatLinesCanvas.gameObject.SetActive(false);
            game.systemPlayer = Add<Player>("System Player");
            game.systemPlayer.toggleDevBar = Add<InputAction>("Toggle Dev Bar");
            game.couchCoopHudContainer = Add<Transform>("Couch Co-op HUDs");
            game.gameCamera = Add<GameCamera>("GameCamera");
            game.musicPlayer = Wire(Add<MusicPlayer>("MusicPlayer"), "audioSource");
            game.soundEffectPlayer = Add<SoundEffectPlayer>("SoundEffectPlayer");
            game.cutscene = Add<Cutscene>("Cutscene");
            game.inputPreventer = Add<InputPreventer>("InputPreventer");
            game.option_blood = Add<Option_Blood>("Option_Blood");
            game.option_hideMouseCursor = Add<Option_HideMouseCursor>("Option_HideMouseCursor");
            // The scalers and the option container are wired before any AddOption, because
            // AddOption reparents each option under game.optionContainer.
            game.canvasScalers = new[] { Add<CanvasScaler>("Canvas") };
            game.optionContainer = Add<Transform>("Options");
            uiScale = game.option_uiScale = AddOption<Option_UIScale>(OptionID.UIScale);
            // Each option is told how its value is stored right after it is created, before the
            // ResetToDefault pass below reads that storage.
            uiScale.usesByte = true;
            musicVolume = game.option_musicVolume = AddOption<Option_MusicVolume>(OptionID.MusicVolume);
            musicVolume.usesByte = true;
            targetFramerate = AddOption<Option_TargetFramerate>(OptionID.TargetFramerate);
            targetFramerate.usesInt = true;
            quickHealThreshold = game.option_quickHeal_showButton_healthPercentageThreshold = AddOption<Option_QuickHeal_ShowButton_HealthPercentageThreshold>(OptionID.QuickHeal_ShowButton_HealthPercentageThreshold);
            quickHealThreshold.usesByte = true;

            // What changing the language, showing the title screen and showing an alert refresh.
            titleScreen = game.titleScreen = Wire(Add<TitleScreen>("TitleScreen"), "userInfo_cloud_text", "userInfo_cloud_dotImage",
                "logoImage", "whiteCircleRectTransform", "letterContainer", "versionTextComponent", "copyrightTextComponent",
                "text_developerAndPublisher_a", "text_developerAndPublisher_b", "text_presents", "developerPresentsScaler_line",
                "devFlameScaler", "canvas_ui", "canvas_particles", "whiteCanvasGroup", "container_devBlack",
                "container_developerPresents", "container_bigTitle", "ear0", "ear1", "overlapCheckPoint_logoBottom",
                "overlapCheckPoint_playButtonTop", "ladyTallowmereRectTransform");
            // The title screen starts hidden. The first launch test asserts that it is active once
            // Startup is Done, so this is what that check measures against.
            titleScreen.gameObject.SetActive(false);
            titleScreen.buttons.Add(Wire(Add<Button>("Play"), "selectedScaler", "textComponent"));
            titleScreen.devRectTransforms = new[] { Add<RectTransform>("Dev 0"), Add<RectTransform>("Dev 1"), Add<RectTransform>("Dev 2") };
            titleScreen.devCanvasGroups = new[] { Add<CanvasGroup>("Dev 0"), Add<CanvasGroup>("Dev 1"), Add<CanvasGroup>("Dev 2") };
            // Three offsets match the three dev transforms and canvas groups above. A different
            // count here would not line up with those arrays.
            titleScreen.devOrigYOffsets = new float[3];
            game._canvasMenu = Wire(Add<CanvasMenu>("CanvasMenu"), "rightPanelAboutText", "tabGroupTitle", "backButton", "confirmButton");
            game._canvasMenu.widthEnforcer = Wire(Add<CanvasMenuWidthEnforcer>("Width Enforcer"), "containerToResize");
            game._canvasMenu.journalContainer = Add<JournalContainer>("Journal");
            // The Button goes onto a RectTransform object, so the refresh button has UI layout
            // like the others.
            game._canvasMenu.refreshButton = Add<RectTransform>("Refresh").gameObject.AddComponent<Button>();
            game._alertBox = Wire(Add<AlertBox>("AlertBox"), "containerRectTransform", "innerPanel", "checkmark", "titleImage",
                "signIn_container", "headerText", "descriptionText", "canvasGroup_overlay", "canvasGroup_box", "diamondContainer",
                "buttonContainer", "buttonA", "buttonB", "button_giantConfirm", "promptSound");
            game.offeringPopup = Add<OfferingPopup>("OfferingPopup");
            game.feedbackWindow = Wire(Add<FeedbackWindow>("FeedbackWindow"), "rectTransform_mainPanel");

            // Startup reaches the scene only through these references. Its LateUpdate phases use
            // them, not the static globals.
            startup.app = app;
            startup.device = device;
            startup.database = db;
            startup.network = Add<Network>("Network");
            startup.game = game;

            // The wake steps run in this order: app, the platform's resolution list, the device,
            // Database.Global, the device's second step, the option defaults, and Game.Global
            // last. Game.Global is set only after every registered option holds its default.
            app.OnAwake();
            platform.PopulateResolutions();
            device.OnAwake();
            Database.Global = db;
            device.OnAwake2();
            // The pass covers only the options that AddOption put in dict_options, so the blood
            // and cursor options added directly are not reset here.
            foreach (Option option in game.dict_options.Values) option.ResetToDefault(false);
            Game.Global = game;
        }

        /// <summary>The room, HUDs and canvases that returning to the title screen puts back to rest.</summary>
        public void HoldWhatReturningToTitleClears()
        {
            // This method runs after the constructor, on a launched scene. It only adds and wires
            // objects, so calling it twice would re-wire the menu and add duplicate game and
            // difficulty modes.
            Wire(game._canvasMenu, "container", "blackOverlay");
            game.dungeonRoomTransitioner = Wire(Add<DungeonRoomTransitioner>("DungeonRoomTransitioner"), "canvas",
                "overlay_yourEnemiesGrowStronger", "invertedOverlayContainer", "intermissionPanel");
            game.dungeonRoom = Wire(Add<DungeonRoom>("DungeonRoom"), "compositeCollider_blocks");
            game.speechBubbleCanvas = Add<SpeechBubbleCanvas>("SpeechBubbleCanvas");
            game.importantGibPoller = Add<ImportantGibPoller>("ImportantGibPoller");
            game.hud_singleplayer = Wire(Add<HUD_Singleplayer>("HUD_Singleplayer"), "canvas", "yourHealthIsLow",
                "redPortraitOverlayColorLerper", "purplePortraitOverlayColorLerper", "greenPortraitOverlayColorLerper");
            game.highScoreCanvas = Add<HighScoreCanvas>("HighScoreCanvas");
            db2.gameState_viewingHighScoreCanvas = Add<GameState>("GameState_ViewingHighScoreCanvas");
            game.youHaveDied = Wire(Add<GameOverScreen>("GameOverScreen"), "canvas", "rectTransformForGameOverTransitioner");
            game.levelUpCanvas = Add<LevelUpCanvas>("LevelUpCanvas");
            Wire(game.cutscene, "canvas");
            Wire(game.offeringPopup, "canvas");
            game.roomInfoPanel = Add<RoomInfoPanel>("RoomInfoPanel");
            game.screenHitFlasher = Wire(Add<ScreenHitFlasher>("ScreenHitFlasher"), "redImage");
            game.chatPanel = Wire(Add<ChatPanel>("ChatPanel"), "text_keyCode_chat");
            // Wire returns the camera itself, so the profile is set on the same GameCamera whose
            // unityCamera was just created.
            Wire(game.gameCamera, "unityCamera").postProcessingProfile = ScriptableObject.CreateInstance<UnityEngine.Rendering.PostProcessing.PostProcessProfile>();
            platform.defaultCameraSizeProfile = Add<CameraSizeProfile>("CameraSizeProfile");
            game.gameSetupCanvas = Add<GameSetupCanvas>("GameSetupCanvas");
            db2.gameState_quickRestart = Add<GameState_QuickRestart>("GameState_QuickRestart");
            game.gameSetup = Wire(Add<GameSetup>("GameSetup"), "customString_seed");
            db.gameState_usingGameSetupCanvas = Add<GameState>("GameState_UsingGameSetupCanvas");
            // These are list adds, not replacements. Each call grows the game-mode and difficulty
            // lists by one.
            db.gameModes.Add(Add<GameMode>("GameMode"));
            db.difficultyModes.Add(Add<DifficultyMode>("DifficultyMode"));
        }

        /// <summary>A component of the scene, on an object of its own under the inactive root.</summary>
        public T Add<T>(string name) where T : Component
        {
            // The object is parented before AddComponent. That is the step that keeps the new
            // component asleep.
            var gameObject = new GameObject(name);
            gameObject.transform.SetParent(held);
            // Every GameObject already has a Transform and a second one cannot be added, so for
            // Transform the existing one is returned.
            return typeof(T) == typeof(Transform) ? (T)(Component)gameObject.transform : gameObject.AddComponent<T>();
        }

        /// <summary>A component that the host wakes and updates on its frames.</summary>
        public static T Run<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

        /// <summary>Gives each named reference of the component a new object of the field's type, as the scene wires it.</summary>
        public static T Wire<T>(T component, params string[] fields) where T : Component
        {
            // Each name must match a field that typeof(T) can see with these flags, where T is the
            // static type passed in. A name with no match gives a null FieldInfo, and SetValue
            // then throws.
            foreach (string name in fields)
            {
                FieldInfo field = typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                var gameObject = new GameObject(name);
                // The child sits under the component's own object, so it is inactive under the
                // root for Add-made components and live for Run-made ones.
                gameObject.transform.SetParent(component.transform);
                // A GameObject field gets the new object itself. Any other field gets a fresh
                // component of the field's declared type on that object.
                field.SetValue(component, field.FieldType == typeof(GameObject) ? gameObject : gameObject.AddComponent(field.FieldType));
            }
            return component;
        }

        Language AddLanguage(string key, LanguageID id, SystemLanguage systemLanguage)
        {
            Language language = Add<Language>(key);
            language.id = id;
            // The object's name is also the local-settings key. A WriteIni line such as "Language
            // = French" therefore selects the language object named "French".
            language.localSettingsKey = key;
            language.systemLanguage = systemLanguage;
            db.languages.Add(language);
            return language;
        }

        T AddOption<T>(OptionID id) where T : Option
        {
            // The option's object takes its type name. Adding two options of the same type would
            // give two objects of that name, but the dictionary add would throw on a repeated
            // OptionID first.
            T option = Add<T>(typeof(T).Name);
            option.id = id;
            option.transform.SetParent(game.optionContainer);
            game.dict_options.Add(id, option);
            return option;
        }

        /// <summary>
        /// This is Startup's own text for its phase. The tests compare it with names such as
        /// "StartingPlatform" and "Done".
        /// </summary>
        public string Phase => startup.Phase_ToString;

        /// <summary>
        /// Each call is one host frame of Startup, so each call advances its phase by one step.
        /// </summary>
        public void Frame() => lateUpdate.Invoke(startup, null);

        /// <summary>Runs Startup's frames until it is done (a handful at most).</summary>
        public LaunchScene Launch()
        {
            // The loop stops when Startup disables itself or after ten calls, whichever comes
            // first. The first launch test reaches Done in four calls, well under the cap.
            for (int i = 0; i < 10 && startup.enabled; i++) Frame();
            Assert.Equal("Done", Phase);
            return this;
        }

        /// <summary>
        /// This is the same file the launch reads its settings from, so a WriteIni before new
        /// LaunchScene() decides what that launch sees.
        /// </summary>
        public static string IniPath => Path.Combine(Application.persistentDataPath, "LocalSettings.ini");

        public static void WriteIni(string text) => System.IO.File.WriteAllText(IniPath, text);

        public static string ReadIni() => System.IO.File.ReadAllText(IniPath);
    }

    /// <summary>
    /// Base of the launch, options and language tests: afterwards the engine-wide values the game
    /// sets (frame rate, physics step, screen mode) and the input-device listeners the platform
    /// adds are put back, so later tests start as the first did.
    /// </summary>
    public abstract class LaunchTest : GameTest, IDisposable
    {
        /// <summary>
        /// xUnit builds a new test object for each test, so these field initialisers record the
        /// values as they were just before that test.
        /// </summary>
        readonly int targetFrameRate = Application.targetFrameRate;
        readonly float fixedDeltaTime = Time.fixedDeltaTime;
        readonly Resolution resolution = Screen.currentResolution;
        readonly bool fullScreen = Screen.fullScreen;

        void IDisposable.Dispose()
        {
            Application.targetFrameRate = targetFrameRate;
            Time.fixedDeltaTime = fixedDeltaTime;
            // The resolution and the full-screen flag are restored together, because SetResolution
            // takes both.
            Screen.SetResolution(resolution.width, resolution.height, fullScreen, resolution.refreshRate);
            foreach (string name in new[] { "OnDeviceAttached", "OnDeviceDetached", "OnActiveDeviceChanged" })
            {
                // Each named static event field of InControl.InputManager is cleared to null,
                // which drops every listener on it, not just the ones this test added.
                typeof(InControl.InputManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
            // With IDisposable implemented explicitly, this call reaches the Dispose that
            // LaunchTest inherits, after the engine values are restored.
            Dispose();
        }
    }

    public class LaunchTests : LaunchTest
    {
        [Fact]
        public void Launch_StepsThroughEachPhaseToTheTitleScreen()
        {
            // Each line is a "key = value" pair that the SettingLanguage phase reads. Two keys are
            // unlike anything the constructor set, so each shows up in the asserts below.
            LaunchScene.WriteIni("UIScale = 125\nForceLocalhost = true\nDevBar_Enable = true\nLanguage = French\n");
            var scene = new LaunchScene();
            // The dev bar toggle is switched off first, so the true at the later assert can only
            // come from DevBar_Enable in the ini.
            scene.game.systemPlayer.toggleDevBar.enabled = false;

            scene.Frame();
            Assert.Equal("StartingPlatform", scene.Phase);
            scene.Frame();
            Assert.Equal("StartingFileSystem", scene.Phase);
            scene.Frame();
            Assert.Equal("SettingLanguage", scene.Phase);
            // The settings come from the ini under persistentDataPath; no account file, so a new one.
            Assert.True(scene.app.localSettings.forceLocalhost);
            Assert.Equal(125, scene.uiScale.ByteAmount);
            Assert.True(scene.game.systemPlayer.toggleDevBar.enabled);
            // No Account.t2 exists in this test, so the launch starts a fresh account, whose
            // accountVersion is 1.
            Assert.Equal(1, scene.game.account.accountVersion);

            scene.Frame();
            Assert.Equal("Done", scene.Phase);
            Assert.False(scene.startup.enabled);
            Assert.Same(scene.french, scene.game.CurrentLanguage);
            Assert.Same(scene.db.gameState_showingTitleScreen, scene.game.GameState);
            Assert.True(scene.titleScreen.gameObject.activeSelf);
        }

        [Fact]
        public void Launch_ImportsTheAccountFileTheGameWrote_AndSkipsFilesOfNoKnownType()
        {
            // The first launch writes the account to disk. The second scene is a fresh launch that
            // has to find and import that file.
            var first = new LaunchScene().Launch();
            first.game.account.totalDeaths = 7;
            first.game.account.lastDungeonNameUsed = "Crypt";
            first.game.account.CommitToDisk();
            Assert.True(System.IO.File.Exists(Path.Combine(Application.persistentDataPath, "Account.t2")));
            // These three bytes are not a known file type. The final count of 1 shows they were
            // skipped and only Account.t2 was imported.
            System.IO.File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "Notes.t2"), new byte[] { 1, 2, 3 });

            var second = new LaunchScene().Launch();
            // totalDeaths is unsigned, so the expected value is written 7u.
            Assert.Equal(7u, second.game.account.totalDeaths);
            Assert.Equal("Crypt", second.game.account.lastDungeonNameUsed);
            Assert.Equal(1, second.app.fileSystem.TotalFiles);
        }

        [Fact]
        public void Launch_LanguageTheIniNamesButCannotBeSelected_FallsBackToThePlatformDefault()
        {
            LaunchScene.WriteIni("Language = French\n");
            var scene = new LaunchScene();
            // With its object inactive, the French language cannot be selected even though the ini
            // names it.
            scene.french.gameObject.SetActive(false);

            scene.Launch();
            Assert.Same(scene.english, scene.game.CurrentLanguage);
            // The fallback also rewrites the stored key, so the next launch would ask for English.
            Assert.Equal("English", scene.app.localSettings.languageKey);
        }
    }

    public class ReturnToTitleAndExitTests : LaunchTest
    {
        [Fact]
        public void ExitPrompt_Confirmed_FadesOutThenQuits()
        {
            var scene = new LaunchScene().Launch();
            // Run gives a live object, so the host updates the fading state each frame once it
            // becomes current.
            var fadingOut = scene.db.gameState_fadingOutToExitApp = LaunchScene.Wire(LaunchScene.Run<GameState_FadingOutToExitApp>("GameState_FadingOutToExitApp"), "canvasGroup");
            // The scene holds it switched off until it becomes the current state.
            fadingOut.enabled = false;
            fadingOut.fadeOutDuration = 0.5f;

            // The true argument is passed to the prompt action's constructor. The alert that
            // results is read from the alert box, not returned by this call.
            new Action_PromptUserToExitApp(true).ExecuteAction();
            Alert alert = scene.game._alertBox.currentAlert;
            Assert.Equal(AlertID.ExitApp, alert.id);
            // Confirming is the alert's second action.
            alert.actionB.ExecuteAction();
            Assert.Same(fadingOut, scene.game.GameState);

            // With a half-second fade, the test expects 15 frames to leave the canvas part-faded
            // and no quit yet. After 20 more frames the quit must have been requested.
            PlayerLoop.RunFrames(15);
            Assert.False(PlayerLoop.QuitRequested);
            Assert.InRange(fadingOut.canvasGroup.alpha, 0.1f, 0.9f);
            PlayerLoop.RunFrames(20);
            Assert.True(PlayerLoop.QuitRequested);
        }

        [Fact]
        public void ReturnToTitlePrompt_Confirmed_ClearsTheGameBehindABlackScreen_AndShowsTheTitleScreen()
        {
            var scene = new LaunchScene().Launch();
            // Run makes the state live so its frames advance. HoldWhatReturningToTitleClears then
            // supplies every object that returning puts back to rest.
            var returning = scene.db.gameState_returningToTitleScreen = LaunchScene.Wire(LaunchScene.Run<GameState_ReturningToTitleScreen>("GameState_ReturningToTitleScreen"), "canvasGroup");
            scene.HoldWhatReturningToTitleClears();
            // Playing offline: the romping state has taken the title screen's place.
            var playedGame = scene.game.currentGameStruct = new GameStruct();
            scene.db.gameState_rompingThroughDungeon.AddToStack();
            // The stack is set up as during offline play: romping pushed and the title screen
            // removed, so returning has something to undo.
            scene.db.gameState_showingTitleScreen.RemoveFromStack();

            new Action_PromptToReturnToTitle().ExecuteAction();
            Alert alert = scene.game._alertBox.currentAlert;
            Assert.IsType<Action_ReturnToTitleWithoutSaving>(alert.actionB);
            alert.actionB.ExecuteAction();
            Assert.Same(returning, scene.game.GameState);

            // After 45 frames the romping, returning and alert states are all off the stack, and
            // the title screen is current again.
            PlayerLoop.RunFrames(45);
            Assert.False(scene.db.gameState_rompingThroughDungeon.IsOnStack);
            Assert.False(returning.IsOnStack);
            Assert.False(scene.db.gameState_viewingAlertBox.IsOnStack);
            Assert.Null(scene.game._alertBox.currentAlert);
            Assert.NotSame(playedGame, scene.game.currentGameStruct);
            Assert.Same(scene.db.gameState_showingTitleScreen, scene.game.GameState);
            // Another 45 frames are needed before the black canvas group's object is switched off,
            // after the title screen has already returned.
            PlayerLoop.RunFrames(45);
            Assert.False(returning.canvasGroup.gameObject.activeSelf);
        }
    }
}
