/*
 * Builds a new-game database with three default creature bodies, a fourth locked body, a custom
 * creature prefab and three character classes with starting weapons. It then checks how new
 * players get their characters, how the new-game action is titled, and how choosing a starting
 * weapon replaces the equipped one. BuildNewGameScene runs first in each test. Prefab makes filled
 * components that are not woken, and Body, Class and NotYetDone register bodies, classes and
 * unlock tasks in the database dictionaries. The fourth body and the archer class are tied to
 * unlock tasks the account has not done, and the fallback test relies on that.
 */
using UnityEngine;
using Xunit;
using static Tallowmere2.Tests.MenusInputScene;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// New game setup: each player's character as GameSetup.EnterDungeonAsNewGame makes it, and
    /// the choice of starting weapon, in the scene the menu and input tests build, with the
    /// creature bodies, classes and starting weapons the setup reads.
    /// </summary>
    public class NewGameTests : MenusInputTest
    {
        /// <summary>
        /// Set by BuildNewGameScene, then compared against what the setup assigns.
        /// </summary>
        CharacterClass axeMaster, bushi;
        CreatureBody[] defaultBodies;
        CreatureBody lockedBody;

        void BuildNewGameScene()
        {
            BuildScene();
            game.cheatLinesCanvas.gameObject.SetActive(false);
            Fill(game.gameSetup, 1);
            var gameMode = Make<GameMode_MainStory>(0);
            db.gameModes.Add(gameMode);
            db.difficultyModes.Add(Make<DifficultyMode>(0));

            // Three default bodies, one for each player slot the first test uses.
            defaultBodies = new[] { Body((CreatureBodyID)1), Body((CreatureBodyID)2), Body((CreatureBodyID)3) };
            db.creatureBodies.AddRange(defaultBodies);
            lockedBody = Body((CreatureBodyID)4);
            // Body 4 is unlocked by task 1, which the account has not done, so a saved choice of
            // it falls back.
            lockedBody.profile.relatedTaskID_characterUnlock = NotYetDone((TaskID)1);
            CreaturePrefab custom = Prefab<CreaturePrefab>(1);
            custom.id = CreaturePrefabID.Custom;
            // The custom prefab spawns a starting weapon, and its class, set to the axe master at
            // the end, is what players without a usable saved class receive.
            custom.spawnStartingWeapon = true;
            db.dict_creaturePrefabs.Add(custom.id, custom);

            RarityTierCombo.RebuildForDatabase(db);
            ItemModifier.RebuildForDatabase(db);
            axeMaster = Class(CharacterClassID.AxeMaster, (InventoryItemID)1);
            bushi = Class(CharacterClassID.Bushi, (InventoryItemID)2);
            // The archer's weapon is locked behind task 2, also not done.
            Class(CharacterClassID.Archer, (InventoryItemID)3).relatedTaskID_weaponUnlock = NotYetDone((TaskID)2);
            custom.characterClass = axeMaster;
        }

        /// <summary>A prefab: its references filled, not woken, as the database holds it.</summary>
        static T Prefab<T>(int depth) where T : Component
        {
            var gameObject = new GameObject(typeof(T).Name);
            // The object is inactive before the component is added, so Unity does not run its
            // Awake, just as with a prefab the database holds.
            gameObject.SetActive(false);
            T component = gameObject.AddComponent<T>();
            Fill(component, depth);
            return component;
        }

        CreatureBody Body(CreatureBodyID id)
        {
            // The body is filled and registered under its ID, but not added to the default body
            // list.
            CreatureBody body = Prefab<CreatureBody>(1);
            body.id = id;
            db.dict_creatureBodies.Add(id, body);
            return body;
        }

        /// <summary>A class and its starting weapon, whose profile has one name per rarity, in fire.</summary>
        CharacterClass Class(CharacterClassID id, InventoryItemID weaponID)
        {
            CharacterClass characterClass = Prefab<CharacterClass>(2);
            characterClass.id = id;
            db.dict_characterClasses.Add(id, characterClass);
            Weapon weapon = characterClass.startingWeapon;
            weapon.itemID = weaponID;
            // The profile points back at the weapon itself as its prefab.
            weapon.profile.prefab = weapon;
            var names = new ItemNameElementPair { element = characterClass.startingWeaponElement };
            // Every LanguageString[] field of the pair gets a one-slot array holding null,
            // whatever the field is called.
            foreach (var field in typeof(ItemNameElementPair).GetFields())
            {
                if (field.FieldType == typeof(LanguageString[])) { field.SetValue(names, new LanguageString[1]); }
            }
            weapon.profile.itemNameElementPairs = new[] { names };
            db.dict_inventoryItemIDs_weapons.Add(weaponID, weapon);
            return characterClass;
        }

        /// <summary>An unlock task the account has not completed.</summary>
        TaskID NotYetDone(TaskID id)
        {
            // An UnlockCharacter task is registered under the ID, with no progress recorded in the
            // account.
            db.dict_tasks.Add(id, new Task(id, null, null, null, TaskType.UnlockCharacter, 1, InventoryItemID.Null, ElementID.Null, CreatureBodyID.Null, 0, GameSetupMode.Null, RarityID.Null, ItemTierID.Null));
            return id;
        }

        [Fact]
        public void NewGamePlayers_TakeTheirLastUsedCharacters_AndFallBackWhereNoneIsSavedOrItIsLocked()
        {
            BuildNewGameScene();
            for (int i = 0; i < 3; i++)
            {
                Player player = Make<Player>(1);
                player.type = PlayerType.HumanPlayer;
                // Three human players, one for each slot index that the setup call is given below.
                game._humanPlayers_internal.Add(player);
            }
            LastUsedPlayerInfo[] lastUsed = game.account.lastUsedHumanPlayerInfos;
            // Slot 0 has a saved body, the bushi class and a name, slot 1 has nothing saved, and
            // slot 2 has a locked body and the locked archer class.
            lastUsed[0] = new LastUsedPlayerInfo { creatureBodyID = defaultBodies[2].id, _characterClassID = bushi.id, couchCoopPlayerName = "Ann" };
            lastUsed[2] = new LastUsedPlayerInfo { creatureBodyID = lockedBody.id, _characterClassID = CharacterClassID.Archer };
            var gameStruct = new GameStruct();
            gameStruct.OnEmptyGameStructCreated(GameSetupMode.CouchCoop);

            for (int i = 0; i < 3; i++)
            {
                // Each call takes the player's index, the shared game struct and the total player
                // count of three.
                Player.InitHumanPlayerAndPlayerStructForBrandNewGameStruct(i, gameStruct, 3);
            }

            Assert.Equal(3, gameStruct.netIDDatabase.playerStructs.Count);
            Assert.Equal(game._humanPlayers_internal, game.activeHumanPlayers);
            // Each player's creature is read through its player struct.
            CreatureStruct Creature(int i) => game._humanPlayers_internal[i].playerStruct.CreatureStruct;
            // Player 1 as last time.
            Assert.Equal("Ann", game._humanPlayers_internal[0].Name);
            Assert.Same(defaultBodies[2], Creature(0).creatureBodyPrefab);
            Assert.Same(bushi, Creature(0).characterClass);
            // Player 2 has nothing saved: the slot's default body, and the axe.
            Assert.Same(defaultBodies[1], Creature(1).creatureBodyPrefab);
            Assert.Same(axeMaster, Creature(1).characterClass);
            // Player 3's body and class are no longer unlocked.
            Assert.Same(defaultBodies[2], Creature(2).creatureBodyPrefab);
            // The locked body gives way to the slot's own default body, index 2, and the locked
            // class to the custom prefab's axe master.
            Assert.Same(axeMaster, Creature(2).characterClass);
        }

        [Fact]
        public void ANewGameEntry_IsTitledWithItsPlayerCount()
        {
            BuildNewGameScene();
            // Only the two title strings are registered, each with its English text.
            foreach (var (id, english) in new[] { ("HighScore_1Player", "1 player"), ("HighScore_XPlayers", "[number] players") })
            {
                var languageString = Make<LanguageString>(0);
                languageString.english = english;
                db.dict_stringIDs_languageStrings.Add(id, languageString);
            }

            Assert.Equal("1 player", new Action_EnterDungeonAsNewGame(GameSetupMode.Singleplayer, 1).Title);
            // The [number] marker in the plural title is replaced by the player count.
            Assert.Equal("3 players", new Action_EnterDungeonAsNewGame(GameSetupMode.CouchCoop, 3).Title);
        }

        [Fact]
        public void ChoosingAStartingWeapon_SwapsTheMainWeaponForTheClasssOwn_AndRemembersTheClass()
        {
            BuildNewGameScene();
            Player player = Make<Player>(1);
            player.type = PlayerType.HumanPlayer;
            game._humanPlayers_internal.Add(player);
            var gameStruct = new GameStruct();
            gameStruct.OnEmptyGameStructCreated(GameSetupMode.Singleplayer);
            Player.InitHumanPlayerAndPlayerStructForBrandNewGameStruct(0, gameStruct, 1);
            CreatureStruct creatureStruct = player.playerStruct.CreatureStruct;
            // The axe master's weapon is created and equipped first, so it is the main item that
            // the choice replaces.
            WeaponStruct axe = creatureStruct.CreateInsertAndEquipStartingWeaponStruct(game.seedFactory_generic, NetID.zero);
            InventoryStruct inventory = creatureStruct.inventoryStruct;
            Assert.Equal(axe.netID, inventory.currentMainItemNetID);

            // As the action does offline, and the server for an online player.
            WeaponStruct returned = Action_SelectStartingWeapon.SELECT_STARTING_WEAPON(creatureStruct, bushi, NetID.zero);

            // The current main item now resolves to the struct that the call returned.
            var sword = (WeaponStruct)gameStruct.netIDDatabase.GetInventoryItemStruct(inventory.currentMainItemNetID);
            Assert.Same(returned, sword);
            Assert.Equal(bushi.startingWeapon.itemID, sword.itemID);
            // The axe is removed from the inventory, not just unequipped.
            Assert.DoesNotContain(axe.netID, inventory.ItemNetIDs_Readonly);
            Assert.Same(bushi, creatureStruct.characterClass);
            // The class is remembered in the last-used info, so a later new game starts with the
            // bushi.
            Assert.Equal(CharacterClassID.Bushi, player.playerStruct.lastUsedPlayerInfo._characterClassID);
        }
    }
}
