/*
 * Tests for the dev bar and the dev console, run on a scene built in code from the Device,
 * Database and Game globals, a system player, a wired DevBar and four commands listed in the
 * database. Each test drives input the same way: it sets a flag on one of the player's
 * InputActions, runs a Frame, and then clears the flag. After that it checks the bar's result
 * rows, which row is highlighted, and the cheat flags on Game. The weapon test adds rarities, a
 * weapon and a human player to that scene. The console test wires a DevConsole and checks how many
 * log lines it keeps and how its fade states move.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// The dev bar: the system player's key opens it, the typed words pick the commands, and a
    /// command run from it turns the cheat banner on. The dev console: the log lines it keeps.
    /// </summary>
    public class DevToolsTests : GameTest
    {
        readonly Game game;
        readonly Database db;
        readonly Device device;
        readonly Player player;
        readonly DevBar devBar;
        /// <summary>
        /// Kept in the order they are added. The second test relies on that order when it takes
        /// commands[3] as the god-mode command.
        /// </summary>
        readonly List<DevCommand> commands = new List<DevCommand>();

        /// <summary>
        /// The active flag is set before the component is added, so the component arrives on an
        /// object already in that state. A null parent leaves the object at the root, because a
        /// Unity object converts to false when it is null.
        /// </summary>
        static T Add<T>(string name, bool active = true, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(active);
            if (parent) go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        public DevToolsTests()
        {
            // The root is never activated here. Its components are wired and assigned to the
            // globals without waking.
            var root = new GameObject("scene");
            root.SetActive(false);
            device = Device.Global = root.AddComponent<Device>();
            db = Database.Global = root.AddComponent<Database>();
            game = Game.Global = root.AddComponent<Game>();
            db.defaultLanguage = root.AddComponent<Language>();
            db.defaultLanguage.id = LanguageID.English;
            game.soundEffectPlayer = root.AddComponent<SoundEffectPlayer>();
            db.soundEffectInstancePrefab = Add<SoundEffectInstance>("sound", false);
            db.soundEffectInstancePrefab.audioSource = db.soundEffectInstancePrefab.gameObject.AddComponent<AudioSource>();
            game.inputPreventer = Add<InputPreventer>("InputPreventer");
            // Disabled so the console test can see a closing toggle turn it back on.
            game.inputPreventer.enabled = false;
            game.cheatLinesCanvas = Add<CheatLinesCanvas>("CheatLinesCanvas", false);
            game.cheatLinesCanvas.text_visible = Add<Text>("cheat lines", false);

            // Kept inactive. Its input runs only when Frame calls Update explicitly.
            player = game.systemPlayer = Add<Player>("System Player", false);
            player.type = PlayerType.SystemPlayer;
            player.toggleDevBar = Add<InputAction>("toggleDevBar", false);
            player.devBar_moveUp = Add<InputAction>("devBar_moveUp", false);
            player.devBar_moveDown = Add<InputAction>("devBar_moveDown", false);
            player.devBar_execute = Add<InputAction>("devBar_execute", false);

            devBar = game.devBar = Add<DevBar>("DevBar", false);
            Transform bar = devBar.transform;
            devBar.customString = Add<CustomString>("devBar string", true, bar);
            devBar.customString.maxLength = 64;
            InputPrompt prompt = devBar.inputPrompt = Add<InputPrompt>("InputPrompt", false, bar);
            prompt.canvasGroup = prompt.gameObject.AddComponent<CanvasGroup>();
            prompt.text_label = Add<Text>("label", true, prompt.transform);
            prompt.text_input = Add<Text>("input", true, prompt.transform);
            devBar.resultContainer = new GameObject("results").transform;
            devBar.resultContainer.SetParent(bar);
            DevBarResult result = devBar.resultPrefab = Add<DevBarResult>("DevBarResult", false);
            result.highlightContainer = new GameObject("highlight");
            result.highlightContainer.transform.SetParent(result.transform);
            result.text_title = Add<Text>("title", true, result.transform);
            result.text_description = Add<Text>("description", true, result.transform);
            result.confirmationBorder = Add<Image>("border", true, result.transform);
            result.color_title_highlighted = Color.yellow;
            // One profile stands in for all four bar sounds. The console test reuses it for its
            // own open and close sounds.
            devBar.sound_open = devBar.sound_close = devBar.sound_confirm = devBar.sound_navigate = root.AddComponent<SoundEffectProfile>();

            // The commands the scene holds under the database's dev command container.
            var container = new GameObject("DevCommands").transform;
            // The two Go To Room Number commands share a name and differ only in room number, 12
            // and 30. Their rows show that number after the name, for example "Go To Room Number:
            // 12".
            commands.Add(Command<DevCommand_GoToRoomNumber>("Go To Room Number", "DevCommand_GoToRoomNumber", container, c => c.roomNumber = 12));
            commands.Add(Command<DevCommand_MonsterDensity>("Monster Density", "DevCommand_MonsterDensity", container, c => c.density = 8));
            commands.Add(Command<DevCommand_GoToRoomNumber>("Go To Room Number", "DevCommand_GoToRoomNumber", container, c => c.roomNumber = 30));
            // The object name differs from the English name on purpose. The second test finds this
            // command by typing "god", which appears only in the object name.
            commands.Add(Command<DevCommand_NullifyAllDamage>("Nullify All Damage", "DevCommand_GodMode", container, c => { }));
            db.devCommands.AddRange(commands);
        }

        /// <summary>
        /// Adds the command under the container as an active object, gives it a LanguageString
        /// holding the English name, and then runs the caller's setter for its own fields before
        /// returning it.
        /// </summary>
        static T Command<T>(string englishName, string objectName, Transform container, System.Action<T> set) where T : DevCommand
        {
            T command = Add<T>(objectName, true, container);
            command.languageString_name = command.gameObject.AddComponent<LanguageString>();
            command.languageString_name.english = englishName;
            set(command);
            return command;
        }

        /// <summary>One frame as the host runs it: the player's input first, then the rest.</summary>
        void Frame()
        {
            // The player's Update runs before the rest of the frame, so a flag set on an
            // InputAction is read in this same frame.
            player.Update();
            PlayerLoop.RunFrame();
        }

        /// <summary>
        /// The key opens the bar (its own frame is held back); the words typed reach Input as the
        /// next frame begins, and the player's input reads and searches them in the frame after.
        /// </summary>
        void Open(string typed)
        {
            player.toggleDevBar.isDown = true;
            Frame();
            // The flag is cleared right away. If it stayed set, the next frame would read the key
            // again, and a second press closes the bar.
            player.toggleDevBar.isDown = false;
            Input.TypeText(typed);
            Frame();
            Frame();
        }

        List<string> Shown()
        {
            var titles = new List<string>();
            // Titles come back in the order of currentResults, which is also the order the rows
            // are shown.
            foreach (DevBarResult r in devBar.currentResults) titles.Add(r.text_title.text);
            return titles;
        }

        [Fact]
        public void DevBar_FindsTheTypedCommandAndRunsIt_AndCheatsAreThenActive()
        {
            // Mixed case and the double space still match both room commands, because each word
            // must appear somewhere in a name. "Monster Density" and "Nullify All Damage" contain
            // neither "room" nor "go".
            Open("ROOM  go");
            Assert.True(devBar.IsShowing);
            // Every word, any case and order; the first match is highlighted.
            Assert.Equal(new[] { "Go To Room Number: 12", "Go To Room Number: 30" }, Shown());
            Assert.True(devBar.resultContainer.gameObject.activeSelf);
            Assert.True(devBar.currentResults[0].highlightContainer.activeSelf);

            // Up from the first row wraps to the last; execute runs the highlighted command.
            player.devBar_moveUp.isHeld_repeatTickThisFrame = true;
            Frame();
            player.devBar_moveUp.isHeld_repeatTickThisFrame = false;
            // With two rows, moving up from index 0 wraps to index 1, which is the command for
            // room 30.
            Assert.False(devBar.currentResults[0].highlightContainer.activeSelf);
            Assert.True(devBar.currentResults[1].highlightContainer.activeSelf);
            Assert.False(game.CheatsAreActive);
            player.devBar_execute.isDown = true;
            Frame();
            player.devBar_execute.isDown = false;
            // Executing the highlighted row runs the third command, which turns on the forced room
            // number and sets it to 30.
            Assert.True(game.cheat_forceRoomNumber.isEnabled);
            Assert.Equal(30, game.cheat_forceRoomNumber.roomNumber);
            // The row that was executed shows its confirmation border.
            Assert.True(devBar.currentResults[1].confirmationBorder.gameObject.activeSelf);
            // The banner is what marks the session as a cheat session for saving and scores.
            Assert.True(game.CheatsAreActive);

            // The key closes the bar, which goes once its prompt has faded.
            player.toggleDevBar.isDown = true;
            Frame();
            player.toggleDevBar.isDown = false;
            // Closing clears the rows and the showing state at once. The bar's object stays active
            // until the prompt's fade has run.
            Assert.False(devBar.IsShowing);
            Assert.Empty(devBar.currentResults);
            PlayerLoop.RunFrames(20);
            // Twenty frames are enough for that fade to end and the bar to deactivate itself.
            Assert.False(devBar.gameObject.activeSelf);
        }

        [Fact]
        public void DevBar_SearchFallsBackToTheObjectName_AndARunIsRefusedOnline()
        {
            // No displayed name has "god": the command's object name does.
            Open("god");
            Assert.Equal(new[] { "Nullify All Damage" }, Shown());
            // Nothing matches: no rows, and execute does nothing.
            player.toggleDevBar.isDown = true;
            // The bar is closed and its fade allowed to finish, so the key press inside the next
            // Open opens the bar again instead of closing it.
            Frame();
            player.toggleDevBar.isDown = false;
            PlayerLoop.RunFrames(20);
            Open("nothing like it");
            Assert.Empty(devBar.currentResults);
            // With no rows, the result container is hidden as well.
            Assert.False(devBar.resultContainer.gameObject.activeSelf);
            player.devBar_execute.isDown = true;
            Frame();
            player.devBar_execute.isDown = false;
            // Execute with nothing highlighted runs nothing, so the banner stays off.
            Assert.False(game.CheatsAreActive);

            // Online, a command neither runs nor shows the banner.
            DevCommand godMode = commands[3];
            // The device's private isOnline field is set through reflection. While it is true,
            // ExecuteCommand returns false and neither the cheat nor the banner changes.
            typeof(Device).GetField("isOnline", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(device, true);
            Assert.False(godMode.ExecuteCommand());
            Assert.False(game.cheat_nullifyAllDamage.isEnabled);
            Assert.False(game.CheatsAreActive);

            // Offline, the cheat flips each run, through the menu's action as through the bar.
            typeof(Device).GetField("isOnline", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(device, false);
            // The menu's action wraps the same command. Each ExecuteAction flips the cheat, on the
            // first time and off the second.
            var action = new Action_ExecuteDevCommand(godMode);
            action.ExecuteAction();
            Assert.True(game.cheat_nullifyAllDamage.isEnabled);
            Assert.True(game.CheatsAreActive);
            action.ExecuteAction();
            Assert.False(game.cheat_nullifyAllDamage.isEnabled);
        }

        [Fact]
        public void GiveAllWeapons_GivesEachWeaponOncePerRarity()
        {
            // The seven rarities and the tier they are built at, paired as the database pairs them.
            var rarities = new Rarity[7];
            for (int i = 0; i < rarities.Length; i++)
            {
                rarities[i] = Add<Rarity>("rarity " + (i + 1), false);
                // The ids run from 1 to 7, matching rarity1 through rarity7 in the database.
                rarities[i].id = (RarityID)(i + 1);
            }
            db.rarity1 = rarities[0]; db.rarity2 = rarities[1]; db.rarity3 = rarities[2]; db.rarity4 = rarities[3];
            db.rarity5 = rarities[4]; db.rarity6 = rarities[5]; db.rarity7 = rarities[6];
            db.itemTier_1 = Add<ItemTier>("tier 1", false);
            db.itemTier_1.id = (ItemTierID)1;
            // Rebuilt only after all seven rarities and tier 1 are in place, so the pairs it
            // builds can use them.
            RarityTierCombo.RebuildForDatabase(db);

            // One weapon with a single element pair and one name for each tier 1 rarity.
            Weapon axe = Add<Weapon>("axe", false);
            axe.itemID = InventoryItemID.Weapon_Axe;
            axe.profile = axe.gameObject.AddComponent<InventoryItemProfile>();
            // One name slot for each tier 1 rarity, so a copy of the axe can be named in every
            // rarity.
            axe.profile.itemNameElementPairs = new[] { new ItemNameElementPair {
                names_tier1_rarity1 = new LanguageString[1], names_tier1_rarity2 = new LanguageString[1],
                names_tier1_rarity3 = new LanguageString[1], names_tier1_rarity4 = new LanguageString[1],
                names_tier1_rarity5 = new LanguageString[1], names_tier1_rarity6 = new LanguageString[1],
                names_tier1_rarity7 = new LanguageString[1] } };
            db.weapons.Add(axe);
            // The axe goes into both the weapon list and the dictionary keyed by item ID.
            db.dict_inventoryItemIDs_weapons.Add(axe.itemID, axe);

            // One human player whose creature is registered in the game's net ID database.
            var gameStruct = game.currentGameStruct = new GameStruct();
            var creatureStruct = new CreatureStruct(gameStruct, null, null, null, Vector2.zero, Vector2.zero, 10, null, Vector2.zero, false, 0, 0, 0, 1, false, NetID.zero, 0, null, false, CreatureSpawnType.Regular);
            // Each struct gets a net ID before it is inserted into the database under that ID.
            creatureStruct.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
            gameStruct.netIDDatabase.InsertCreatureStruct(creatureStruct);
            var playerStruct = new PlayerStruct(NetID.zero, "P1", default, 0, null);
            playerStruct.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
            gameStruct.netIDDatabase.InsertPlayerStruct(playerStruct);
            // This link is what connects the player's struct to the creature that will receive the
            // weapons.
            playerStruct.creatureNetID = creatureStruct.netID;
            Player human = Add<Player>("P1", false);
            human.playerStruct = playerStruct;
            human.creature = Add<Creature>("P1 creature", false);
            human.creature.creatureStruct = creatureStruct;
            // The command gives its weapons to the active human players, and this player is the
            // only one listed.
            game.activeHumanPlayers.Add(human);

            DevCommand giveAllWeapons = Command<DevCommand_GiveAllWeapons>("Give All Weapons", "DevCommand_GiveAllWeapons", new GameObject("more commands").transform, c => { });
            Assert.True(giveAllWeapons.ExecuteCommand());

            // Seven copies of the axe, one in each rarity.
            var given = new List<Rarity>();
            // Weapons are read back from the creature's inventory by resolving net IDs through the
            // game's database.
            foreach (WeaponStruct weapon in creatureStruct.inventoryStruct.GetWeaponStructs(gameStruct.netIDDatabase))
            {
                Assert.Equal(axe.itemID, weapon.itemID);
                given.Add(weapon.RarityTierCombo.rarity);
            }
            // One weapon for each rarity, given in rarity order 1 to 7.
            Assert.Equal(rarities, given);
        }

        [Fact]
        public void DevConsole_KeepsTheLatest60LogLines_AndEachFadeRunsToItsEnd()
        {
            device.mouse = Add<Mouse>("Mouse", false);
            game.gameCamera = Add<GameCamera>("GameCamera", false);
            OutputLogger.Global = Add<OutputLogger>("OutputLogger", false);
            var go = new GameObject("DevConsole");
            go.SetActive(false);
            DevConsole console = game.devConsole = go.AddComponent<DevConsole>();
            console.canvas = Add<Canvas>("console canvas", false, go.transform);
            console.canvasGroup = console.canvas.gameObject.AddComponent<CanvasGroup>();
            console.headerText = Add<Text>("header", true, go.transform);
            console.output = Add<Text>("output", true, go.transform);
            console.text_outputFileLocation = Add<Text>("file", true, go.transform);
            console.outputFileGlow = Add<ToJOutline>("glow", true, go.transform);
            console.outputFileBottomLeftPoint = Add<RectTransform>("bottom left", true, go.transform);
            // The corners of the output-file area are given distinct positions: (10, 10) for the
            // bottom left and (20, 20) for the top right.
            console.outputFileBottomLeftPoint.position = new Vector3(10, 10);
            console.outputFileTopRightPoint = Add<RectTransform>("top right", true, go.transform);
            console.outputFileTopRightPoint.position = new Vector3(20, 20);
            console.openSound = console.closeSound = devBar.sound_open;
            console.fadeDuration = 0.2f;
            // Activating the object wakes the console. From that point it captures log lines even
            // though it has never been shown.
            go.SetActive(true);

            // Caught from the first wake-up, before it was ever shown; the 61st pushes out the 1st.
            for (int i = 0; i <= 60; i++) Debug.Log("line " + i);
            Assert.Equal(60, console.logEntries.Count);
            Assert.Equal("line 1", console.logEntries[0].message);

            console.Toggle();
            Assert.True(console.IsVisibleAtAll);
            Assert.Contains("line 60", console.output.text);
            Assert.DoesNotContain("line 0<", console.output.text);
            // A toggle while fading in is ignored.
            console.Toggle();
            // The second toggle changes nothing while the fade in is running.
            Assert.Equal(DevConsoleState.FadingIn, console.state);
            PlayerLoop.RunFrames(20);
            Assert.True(console.IsShowingAndNotFading);

            console.Toggle();
            // Toggling a fully shown console starts it closing and turns the input preventer back
            // on.
            Assert.True(game.inputPreventer.enabled);
            Assert.False(console.IsShowing);
            console.Toggle();
            // A toggle during the fade out is ignored too, so the state stays FadingOut.
            Assert.Equal(DevConsoleState.FadingOut, console.state);
            PlayerLoop.RunFrames(20);
            Assert.Equal(DevConsoleState.Hidden, console.state);
            // Once the fade ends, the console is Hidden and no longer visible at all.
            Assert.False(console.IsVisibleAtAll);
        }
    }
}
