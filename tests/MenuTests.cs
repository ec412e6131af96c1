using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using InControl;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Tallowmere2.Tests.MenusInputScene;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// Builds what the scene would hold for the menu and input tests: a component on its own
    /// object, with the scene references its code reaches filled in by fresh components.
    /// </summary>
    internal static class MenusInputScene
    {
        /// <summary>
        /// depth 1 fills the component's references; each level deeper also fills theirs.
        /// Objects are woken (Awake) only once their references are in, as a loaded scene is.
        /// </summary>
        public static T Make<T>(int depth = 1) where T : Component => (T)Make(typeof(T), depth, typeof(T).Name);

        static Component Make(Type type, int depth, string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            // Every GameObject already has a Transform and cannot take a second one, so for that
            // type the existing one is reused.
            Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
            Fill(component, depth);
            go.SetActive(true);
            return component;
        }

        /// <summary>Fills the still-empty scene references of a game object or class.</summary>
        public static void Fill(object obj, int depth)
        {
            // A depth of zero or less leaves the object as it is, so Make<T>(0) returns a bare
            // component with every reference still empty.
            if (depth <= 0) return;
            // Climbs from the runtime type through its base types while they belong to the game's
            // assembly, which skips the fields of Unity's own bases such as MonoBehaviour.
            // DeclaredOnly makes each level report only its own fields, so no field is filled
            // twice.
            for (Type k = obj.GetType(); k != null && k.Assembly == typeof(Game).Assembly; k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Readonly fields are skipped, and so is anything that is neither public nor
                    // marked [SerializeField]. What remains is the set of fields a Unity scene
                    // would serialize.
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    // Only fields typed as UnityEngine.Object are handled. The cast to Object uses
                    // Unity's truth test, so a reference that is already set is left alone and
                    // only an empty one is filled.
                    if (!typeof(Object).IsAssignableFrom(f.FieldType) || (Object)f.GetValue(obj)) continue;
                    // Passing depth - 1 means each level of nesting uses up one step. For example,
                    // Fill(x, 2) gives x's references their own references, and stops there.
                    Object value = Create(f.FieldType, depth - 1, f.Name);
                    // Create returns null for abstract types and for Object kinds it cannot build,
                    // so those fields stay empty.
                    if (value) f.SetValue(obj, value);
                }
            }
        }

        static Object Create(Type type, int depth, string name)
        {
            // A GameObject field gets a bare, active object with no components.
            if (type == typeof(GameObject)) return new GameObject(name);
            if (type.IsAbstract) return null;
            // Components from the game's assembly carry on filling with the depth that is left.
            // Components from anywhere else, such as Unity UI types, get depth 0 and so stay bare.
            if (typeof(Component).IsAssignableFrom(type)) return Make(type, type.Assembly == typeof(Game).Assembly ? depth : 0, name);
            // ScriptableObjects cannot be built with new, so CreateInstance is called through
            // reflection with the field's runtime type as its type argument.
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return (Object)typeof(ScriptableObject).GetMethod("CreateInstance").MakeGenericMethod(type).Invoke(null, null);
            // Any other Object type, for example an asset type, is left null.
            return null;
        }

        /// <summary>A child object under parent carrying a component of type T.</summary>
        public static T Child<T>(Transform parent, int depth = 0) where T : Component
        {
            // Make has already activated the object, so its Awake runs before it is parented. The
            // default depth of 0 gives a component whose references are all empty.
            T component = Make<T>(depth);
            component.transform.SetParent(parent);
            return component;
        }
    }

    /// <summary>
    /// Base for the menu and input tests. It records logged exceptions and detaches any InControl
    /// devices that ConnectGamepad attached.
    /// </summary>
    public abstract class MenusInputTest : GameTest, IDisposable
    {
        /// <summary>
        /// Holds the stack trace, not the message, of each exception Unity logs between
        /// construction and Dispose.
        /// </summary>
        protected readonly List<string> exceptions = new List<string>();
        /// <summary>
        /// Devices attached to InputManager during the test. Dispose detaches them so they do not
        /// carry over into the next test.
        /// </summary>
        readonly List<InControl.InputDevice> attachedDevices = new List<InControl.InputDevice>();
        protected App app;
        protected Device device;
        protected Database db;
        protected Game game;

        protected MenusInputTest()
        {
            // xUnit creates a new instance for each test, so each test's handler is added here and
            // removed in Dispose.
            Application.logMessageReceived += OnLog;
        }

        void OnLog(string text, string trace, LogType type)
        {
            // Only LogType.Exception is recorded. Errors and failed asserts logged by Unity are
            // not kept.
            if (type == LogType.Exception) exceptions.Add(trace);
        }

        /// <summary>
        /// Because this class lists IDisposable itself, the interface maps to this method even
        /// though it hides GameTest's Dispose with new. The log handler is removed and the devices
        /// detached before the base class cleans up.
        /// </summary>
        public new void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            foreach (InControl.InputDevice d in attachedDevices) InputManager.DetachDevice(d);
            base.Dispose();
        }

        /// <summary>
        /// The scene's singletons as Startup wakes them, with a player prefab that carries one
        /// input action per InputActionID, and the data folder the host provides.
        /// </summary>
        protected void BuildScene()
        {
            // The data folder is created before anything that saves or loads reads it. If it
            // already exists, CreateDirectory does nothing.
            Directory.CreateDirectory(dataPath);
            app = Make<App>(1);
            // Each global is assigned right after its object, in the order App, Device, Database,
            // Game. That way a later object's Awake can already reach the earlier ones.
            App.Global = app;
            device = Make<Device>(1);
            Device.Global = device;
            db = Make<Database>(1);
            // Make<Database>(1) leaves db's own references bare, so these calls fill one more
            // level on the chosen references only. Raising the depth of the whole graph instead
            // would build far more.
            Fill(db.database2, 1);
            Fill(db.soundEffectInstancePrefab, 1);
            Fill(db.playerPrefab, 1);
            Database.Global = db;
            game = Make<Game>(1);
            Fill(game._alertBox, 1);
            // Depth 2 fills the canvas menu's references and, in turn, theirs.
            Fill(game._canvasMenu, 2);
            Fill(game.systemPlayer, 1);
            Fill(game.titleScreen, 1);
            foreach (Component part in new Component[] { game.gameCamera, game.chatPanel, game.cornerUIToggler, game.canvas_screenBounds, game.bigRoomName, game.contextMenu, game.devConsole })
                Fill(part, 1);
            // Each panel's item template sits under that panel, as in the scene.
            foreach (CanvasMenuItemPanel panel in new[] { game._canvasMenu.leftPanel, game.contextMenu })
            {
                // The template belongs to a panel that Fill created, so it is reparented here and
                // given its panel by hand.
                CanvasMenuItem template = panel.menuItemPrefab;
                template.transform.SetParent(panel.transform);
                template.parentPanel = panel;
                Fill(template, 2);
                template.inventoryItemIconObject = null;
                template.categoryItem = null;
                template.newGameContainer.gameObject.SetActive(false);
                template.savedGameContainer.gameObject.SetActive(false);
            }
            // The system player is the Make-built one and needs its type set here.
            game.systemPlayer.type = PlayerType.SystemPlayer;
            // Hidden until opened, as in the scene.
            game.miniPauseMenu.gameObject.SetActive(false);
            game._alertBox.gameObject.SetActive(false);
            game._canvasMenu.widthEnforcer.enabled = false;
            // Any filter Fill created for this reference is dropped, so the menu starts with no
            // filter selected.
            game._canvasMenu.currentMenuFilter = null;
            game.devConsole.canvas.gameObject.SetActive(false);
            // As Game.OnAwake does; that needs the whole scene (title screen, canvases, categories).
            game.contextMenu.InitAsContextMenu();
            Game.Global = game;

            foreach (InputActionID id in Enum.GetValues(typeof(InputActionID)))
            {
                // InputActionID.Null is skipped, so there is no action for the empty id.
                if (id == InputActionID.Null) continue;
                Child<InputAction>(db.playerPrefab.inputActionContainer, 1).id = id;
            }
            db.playerPrefab.RebuildInputActionListAndDictionary();
        }

        /// <summary>
        /// A connected gamepad as Platform wraps one: the game's device copied from its prefab,
        /// with one button per control, linked to an InControl device.
        /// </summary>
        protected InputDevice ConnectGamepad(InControl.InputDevice icDevice, params (InputDeviceButtonID id, InputControlType control)[] buttons)
        {
            // Bare device prefab. It shows glyphs, and its button children are added in the loop
            // below.
            InputDevice prefab = Make<InputDevice>(0);
            prefab.usesGlyphs = true;
            foreach (var (id, control) in buttons)
            {
                // Each button pairs a game button id with one InControl control type. The same
                // control is added to icDevice so that it can be read from it.
                InputDeviceButton button = Child<InputDeviceButton>(prefab.transform);
                button.buttonProfile = Make<InputDeviceButtonProfile>(0);
                button.buttonProfile.buttonID = id;
                button.buttonProfile.inControlInputControlTypes = new[] { control };
                icDevice.AddControl(control);
            }
            // InstantiateCopy clones the prefab together with its buttons. Only the copy is linked
            // to the InControl device and returned.
            InputDevice inputDevice = prefab.InstantiateCopy();
            inputDevice.inControlInputDevice = icDevice;
            InputManager.AttachDevice(icDevice);
            // Recorded so Dispose can detach the device again.
            attachedDevices.Add(icDevice);
            return inputDevice;
        }
    }

    public class MenuTests : MenusInputTest
    {
        /// <summary>
        /// The category is keyed by its ID, and Dictionary.Add throws on a duplicate, so each
        /// category type can be registered only once per test.
        /// </summary>
        T RegisterCategory<T>() where T : Category
        {
            T category = Child<T>(game.categoryContainer);
            game.dict_categories.Add(category.ID, category);
            return category;
        }

        [Fact]
        public void OptionsMenuOpensOnItsFirstEntryAndMovesDownAndUpRound()
        {
            BuildScene();
            RegisterCategory<Category_MainMenu>();
            Category_Options options = RegisterCategory<Category_Options>();
            RegisterCategory<Category_Language>();
            RegisterCategory<Category_AudioOptions>();
            RegisterCategory<Category_VideoOptions>();
            RegisterCategory<Category_CosmeticOptions>();
            RegisterCategory<Category_AdvancedOptions>();
            // The options item group and tab group get one level of references before
            // options.OnAwake builds its entries.
            Fill(db.categoryItemGroup_options, 1);
            Fill(db.database2.tabGroup_options, 1);
            // Called after all the categories the options menu lists are registered in
            // game.dict_categories.
            options.OnAwake();
            CanvasMenu menu = game._canvasMenu;
            // The left column fits a page of items, as the scene lays it out.
            menu.leftColumn_topLeftPoint.position = new Vector3(0f, 4f, 0f);
            menu.leftColumn_bottomLeftPoint.position = new Vector3(0f, -4f, 0f);
            menu.groupDiv_topLeftPoint.position = new Vector3(0f, 0.5f, 0f);
            menu.leftPanel.menuItemPrefab.topLeftPoint.position = new Vector3(0f, 0.5f, 0f);
            // Without this flag, the main-menu game state would ignore the move inputs below.
            db.gameState_usingMainMenu.allowMenuNavigation = true;

            new Action_ShowCanvasMenuWithCategory(options).ExecuteAction();
            Assert.Equal(db.gameState_usingMainMenu, game.GameState);
            // Sixty frames give the menu time to finish opening before anything is checked.
            PlayerLoop.RunFrames(60);
            Assert.True(menu.IsActive);
            Assert.Equal(options, menu.CurrentCategory);
            Assert.Equal(0, options.CurrentSelectedItemIndex);

            // Each input flag is set just before the single frame that is meant to read it.
            menu.moveDown = true;
            PlayerLoop.RunFrame();
            Assert.Equal(1, options.CurrentSelectedItemIndex);
            // Up from the first entry wraps round to the last.
            menu.moveUp = true;
            PlayerLoop.RunFrame();
            // From index 1, the first up moves to 0 and the second wraps round to the last entry,
            // Count - 1.
            menu.moveUp = true;
            PlayerLoop.RunFrame();
            Assert.Equal(options.Items.Count - 1, options.CurrentSelectedItemIndex);
        }

        [Fact]
        public void ShoulderTabsStepThroughTheTabGroupAndWrapAtBothEnds()
        {
            BuildScene();
            Category_Language language = RegisterCategory<Category_Language>();
            Category_AudioOptions audio = RegisterCategory<Category_AudioOptions>();
            Category_VideoOptions video = RegisterCategory<Category_VideoOptions>();
            TabGroup tabGroup = db.database2.tabGroup_options;
            Fill(tabGroup, 1);
            // The tabs go into the group in the order language, audio, video. Each tab's id comes
            // from its category's ParentTabID.
            foreach (Category category in new Category[] { language, audio, video })
            {
                TabProfile tab = Make<TabProfile>(1);
                tab.tabID = category.ParentTabID;
                tab.childCategory = category;
                tabGroup.tabProfiles.Add(tab);
            }
            CanvasMenu menu = game._canvasMenu;
            db.gameState_usingMainMenu.allowMenuNavigation = true;
            new Action_ShowCanvasMenuWithCategory(audio).ExecuteAction();
            PlayerLoop.RunFrames(60);
            Assert.Equal(audio, menu.CurrentCategory);

            // Starting on audio: next gives video, next wraps round to language, previous wraps
            // back to video, and previous again gives audio.
            var steps = new (bool next, Category expected)[] { (true, video), (true, language), (false, video), (false, audio) };
            foreach (var (next, expected) in steps)
            {
                if (next) menu.tabNext = true; else menu.tabPrevious = true;
                PlayerLoop.RunFrame();
                Assert.Equal(expected, menu.CurrentCategory);
            }
        }

        [Fact]
        public void AchievementFilterRowIsReachedFromTheTopOfTheListStepsRoundBothWaysAndFiltersThroughItsContextMenu()
        {
            BuildScene();
            // Registers a skull token profile, built bare, under its item id.
            db.dict_simpleItemProfiles.Add(InventoryItemID.SimpleItem_SkullToken, Make<InventoryItemProfile>(0));
            game.account = Account.NewAccount();
            CategoryItemGroup groupOne = Make<CategoryItemGroup>(1), groupTwo = Make<CategoryItemGroup>(1);
            // Two one-off tasks with an amount of 1 and no other qualifiers. Neither is complete
            // on the new account.
            Task one = new Task(TaskID.OneOff_HealFromLadyT, null, null, null, TaskType.OneOff, 1, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            Task two = new Task(TaskID.OneOff_Rescue9Kittens, null, null, null, TaskType.OneOff, 1, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null);
            foreach (Task task in new[] { one, two })
            {
                TaskProfile profile = Make<TaskProfile>(1);
                profile.taskID = task.id;
                // Each task's profile points at its own group, so the group filter can tell the
                // two apart.
                profile.categoryItemGroup = task == one ? groupOne : groupTwo;
                db.dict_taskProfiles.Add(task.id, profile);
                db.list_tasks.Add(task);
            }
            Category_Achievements achievements = RegisterCategory<Category_Achievements>();
            achievements.OnAwake();
            Fill(db.database2.tabGroup_progress, 1);
            CanvasMenu menu = game._canvasMenu;
            // A picked filter's legend slides along its curve; the right panel lists the selected
            // task through its div pools.
            Fill(menu.filterPrefab.legendPositionLerper, 1);
            // The legend lerper gets an empty curve to follow.
            menu.filterPrefab.legendPositionLerper.curve = new AnimationCurve();
            // The right panel's div pools each get a bare div to copy.
            menu.modifierUIGroup.divPool_generic = new ModifierUIDivPool { divPrefab = Make<ModifierUIDiv>(1) };
            menu.modifierUIGroup.divPool_horizontalLines = new ModifierUIDivPool { divPrefab = Make<ModifierUIDiv>(1) };
            db.gameState_usingMainMenu.allowMenuNavigation = true;
            // The context menu's game state must also allow navigation, or the moves inside the
            // context menu would be ignored.
            db.database2.gameState_usingContextMenu.allowMenuNavigation = true;
            new Action_ShowCanvasMenuWithCategory(achievements).ExecuteAction();
            PlayerLoop.RunFrames(60);
            // The achievements page has two filters, and both tasks are listed before any
            // filtering.
            Assert.Equal(2, menu.currentMenuFilters.Count);
            Assert.Equal(2, achievements.Items.Count);

            // Up from the first entry focuses the filter row; left and right step round it.
            menu.moveUp = true;
            PlayerLoop.RunFrame();
            Assert.Equal(menu.currentMenuFilters[0], menu.currentMenuFilter);
            // There are only two filters, so left from the first wraps to index 1, and right from
            // there wraps back to 0.
            menu.filters_navigateLeft = true;
            PlayerLoop.RunFrame();
            Assert.Equal(menu.currentMenuFilters[1], menu.currentMenuFilter);
            menu.filters_navigateRight = true;
            PlayerLoop.RunFrame();
            Assert.Equal(menu.currentMenuFilters[0], menu.currentMenuFilter);

            // Forward opens the row's context menu on the current filter (all groups); the next
            // one down leaves the first group's task only.
            menu.goForward = true;
            PlayerLoop.RunFrame();
            Assert.Equal(db.database2.gameState_usingContextMenu, game.GameState);
            Assert.True(game.contextMenu.IsActive);
            // With two groups, the three entries are the current all-groups entry plus one per
            // group. Moving down once picks groupOne.
            Assert.Equal(3, game.contextMenu.currentMenuItems.Count);
            menu.moveDown = true;
            PlayerLoop.RunFrame();
            menu.goForward = true;
            PlayerLoop.RunFrame();
            Assert.False(game.contextMenu.IsActive);
            // Picking an entry closes the context menu and leaves only the task whose profile
            // points at groupOne.
            Assert.Equal(groupOne, Assert.Single(achievements.Items).itemGroup);

            // Completed, last of the status filters, leaves nothing: no task is done yet.
            menu.filters_navigateRight = true;
            PlayerLoop.RunFrame();
            menu.goForward = true;
            PlayerLoop.RunFrame();
            menu.moveUp = true;
            PlayerLoop.RunFrame();
            menu.goForward = true;
            PlayerLoop.RunFrame();
            Assert.Empty(achievements.Items);
        }

        [Fact]
        public void AlertsQueueBehindTheShownOneAndOneIDIsNeverQueuedTwice()
        {
            BuildScene();
            AlertBox alertBox = game._alertBox;
            // Every alert uses the box's own dismiss-OK action as its only action.
            Alert first = new Alert("1", "", alertBox.action_dismissAlert_ok);
            Alert exit = new Alert("2", "", alertBox.action_dismissAlert_ok) { id = AlertID.ExitApp };
            Alert exitAgain = new Alert("3", "", alertBox.action_dismissAlert_ok) { id = AlertID.ExitApp };
            Alert generic = new Alert("4", "", alertBox.action_dismissAlert_ok);

            first.ShowAlert();
            exit.ShowAlert();
            // The first alert shows at once and the later ones queue behind it. Queuing exitAgain
            // removes exit, which has the same ExitApp id, so the queue becomes [exitAgain,
            // generic].
            exitAgain.ShowAlert();
            generic.ShowAlert();
            Assert.Equal(first, alertBox.currentAlert);
            Assert.Equal(new[] { exitAgain, generic }, alertBox.pendingAlerts);
            // Showing an alert puts the alert-box game state on the stack.
            Assert.True(db.gameState_viewingAlertBox.IsOnStack);

            // Forward confirms the alert's only action: the next queued alert is shown.
            PlayerLoop.RunFrame();
            // The go-forward input is marked as released and handed straight to the box, without
            // running a frame.
            game.systemPlayer.menusGoForward.isUp = true;
            alertBox.ProcessInputForPlayer(game.systemPlayer);
            Assert.Equal(exitAgain, alertBox.currentAlert);

            // Clearing an ID takes it off the screen and out of the queue.
            alertBox.ClearAlertsWithID(AlertID.ExitApp);
            Assert.Equal(generic, alertBox.currentAlert);
            Assert.Empty(alertBox.pendingAlerts);

            alertBox.DismissCurrentAlert();
            // Thirty frames let the last alert's hide finish. After that, the box object is off
            // and its game state is off the stack.
            PlayerLoop.RunFrames(30);
            Assert.Equal(AlertBoxState.Hidden, alertBox.State);
            Assert.False(alertBox.gameObject.activeSelf);
            Assert.False(db.gameState_viewingAlertBox.IsOnStack);
        }
    }
}
