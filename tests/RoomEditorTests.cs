using System.Collections.Generic;
using LiteNetLib.Utils;
using UnityEngine;
using Xunit;
using static Tallowmere2.Tests.MenusInputScene;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// The room editor: the cells carved into a room under the mouse and the bytes they travel
    /// in, and the save menu's name check.
    /// </summary>
    public class RoomEditorTests : MenusInputTest
    {
        [Fact]
        public void CarvedRoom_GoesToBytesAndBackWithTheSameCells()
        {
            // Carving adds a cell as the editor does (around the origin, so some cells are
            // negative); restoring removes one.
            var room = new DungeonRoomStruct(0);
            for (int x = -3; x <= 3; x++)
            {
                for (int y = -1; y <= 2; y++)
                {
                    var cell = new Vector2(x, y);
                    room.wallVectors.Add(cell, cell);
                }
            }
            room.wallVectors.Remove(new Vector2(0, 2));

            DungeonRoomStruct copy = room.CreateCopy();
            Assert.Equal(27, copy.wallVectors.Count);
            Assert.Equal(new HashSet<Vector2>(room.wallVectors.Keys), new HashSet<Vector2>(copy.wallVectors.Keys));
            Assert.False(copy.wallVectors.ContainsKey(new Vector2(0, 2)));
            // Room 0 is the editor's: its stopwatch stays locked in the copy.
            Assert.True(copy.stopwatch.IsLocked);

            // A cell count beyond the bytes left stops the read: no cell is made up.
            var writer = new NetDataWriter();
            writer.Put((byte)2);
            writer.Put(1000);
            writer.Put(new Vector2(1, 1));
            var broken = new DungeonRoomStruct(new NetDataReader(writer.CopyData()));
            Assert.Empty(broken.wallVectors);
        }

        [Fact]
        public void EditorStartedByItsAction_CarvesAndRestoresTheCellUnderTheHeldMouse()
        {
            BuildScene();
            Fill(game._dungeonRoomEditor, 2);
            Fill(game.dungeonRoom, 2);
            // The room's skin, whose block and wall prefabs go back to its pools.
            DungeonRoomSkin skin = game.dungeonRoom.skin;
            skin.blockPrefab.skin = skin.wallPrefab.skin = skin.skirtingPrefab.parentSkin = skin;
            skin.blockPrefab.thisCollider = skin.blockPrefab.gameObject.AddComponent<BoxCollider2D>();
            Fill(app.currentPlatform, 1);
            app.currentPlatform.defaultCameraSizeProfile.defaultSize = 10f;
            DungeonRoomEditor editor = game._dungeonRoomEditor;
            // The editor's panel sits in the screen's top left corner, as the scene lays it out.
            editor.fullCornerPanelRectTransform.sizeDelta = new Vector2(2f, 2f);
            editor.fullCornerPanelRectTransform.position = new Vector3(-7f, 4f, 0f);
            // No game is under way, as at the title screen.
            game.currentGameStruct = null;

            new Action_DungeonRoomEditor_StartCreatingRoom().ExecuteAction();
            PlayerLoop.RunFrame();
            Assert.Same(db.gameState_dungeonRoomEditor_creatingRoom, game.GameState);
            Dictionary<Vector2, Vector2> walls = editor.room.CurrentDungeonRoomStruct.wallVectors;
            Assert.Empty(walls);

            // The mouse held over world point (4, -2), cell (2, -1), carves it; after the restore
            // button's action it restores it.
            Input.MoveMouse(game.MainUnityCamera.WorldToScreenPoint(new Vector3(4.3f, -2.2f, 0f)));
            Input.PressKey(KeyCode.Mouse0);
            PlayerLoop.RunFrame();
            Assert.Equal(new[] { new Vector2(2, -1) }, walls.Keys);
            Assert.Equal(8, editor.room.blockVectors.Count);
            editor.restoreWallsButton.action.ExecuteAction();
            PlayerLoop.RunFrame();
            Assert.Empty(walls);
            Assert.Empty(editor.room.blockVectors);
            Assert.DoesNotContain(exceptions, e => e.Contains("DungeonRoomEditor"));
        }

        [Fact]
        public void SavingARoom_NeedsAName()
        {
            var root = new GameObject("scene");
            root.SetActive(false);
            App.Global = root.AddComponent<App>();
            App.Global.platform_genericDesktop = root.AddComponent<Platform_GenericDesktop>();
            Device.Global = root.AddComponent<Device>();
            Device.Global.mouse = root.AddComponent<Mouse>();
            Database db = Database.Global = root.AddComponent<Database>();
            Game game = Game.Global = root.AddComponent<Game>();
            db.defaultLanguage = root.AddComponent<Language>();
            db.gameState_dungeonRoomEditor_creatingRoom = new GameObject("creating").AddComponent<GameState>();
            db.gameState_dungeonRoomEditor_savingToDisk = new GameObject("saving").AddComponent<GameState>();
            game.option_hideMouseCursor = root.AddComponent<Option_HideMouseCursor>();
            game._dungeonRoomEditor = root.AddComponent<DungeonRoomEditor>();
            game._dungeonRoomEditor.customRoomName = root.AddComponent<CustomString>();
            game._alertBox = root.AddComponent<AlertBox>();
            // An alert is already up, so new ones wait in the queue.
            game._alertBox.currentAlert = new Alert("up", "", game._alertBox.action_dismissAlert_ok);
            game.AddGameStateToStack(db.gameState_dungeonRoomEditor_creatingRoom);

            new Action_DungeonRoomEditor_SaveRoom_Phase1().ExecuteAction();
            Alert nameRequired = Assert.Single(game._alertBox.pendingAlerts);
            Assert.Same(game._alertBox.action_dismissAlert_ok, nameRequired.actionA);
            Assert.Null(nameRequired.delayedAction);
            Assert.Same(db.gameState_dungeonRoomEditor_creatingRoom, game.GameState);

            game._alertBox.pendingAlerts.Clear();
            game._dungeonRoomEditor.customRoomName.theString = "Hall";
            new Action_DungeonRoomEditor_SaveRoom_Phase1().ExecuteAction();
            Alert saving = Assert.Single(game._alertBox.pendingAlerts);
            Assert.IsType<Action_DungeonRoomEditor_SaveRoom_Phase2>(saving.delayedAction);
            Assert.Same(db.gameState_dungeonRoomEditor_savingToDisk, game.GameState);
        }
    }
}
