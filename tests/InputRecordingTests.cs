/*
 * Records a player's input presses and releases along with the body position on each frame. The
 * recording is stored as bytes, loaded back through the streaming-assets reader and played onto a
 * second creature. The helpers link the player to its creature by net id through a game struct's
 * database, so the recorder reaches the body the way it does in a game. Each press lasts a single
 * frame. The playback checks are spaced three frames apart, matching the gaps between the recorded
 * presses.
 */
using System;
using System.IO;
using LiteNetLib.Utils;
using UnityEngine;
using Xunit;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// A player's inputs recorded frame by frame, stored as the recorder stores them, read back
    /// as a streaming asset and played onto another creature.
    /// </summary>
    public class InputRecordingTests : GameTest
    {
        /// <summary>
        /// Creates one component on a new GameObject, setting the object's active state before the
        /// component is added.
        /// </summary>
        static T Add<T>(string name, bool active) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(active);
            return go.AddComponent<T>();
        }

        static Creature NewCreature(string name)
        {
            // The creature is built inactive, and its body is linked both ways. Positions set on
            // body.transform are what get recorded, and playback writes movement, jump and
            // interact onto the body.
            Creature creature = Add<Creature>(name, false);
            creature.body = creature.gameObject.AddComponent<CreatureBody>();
            creature.body.creature = creature;
            return creature;
        }

        /// <summary>A player whose creature is found through its structs, as in a game.</summary>
        static Player NewPlayerWithCreature(Creature creature)
        {
            var gameStruct = new GameStruct();
            var cs = new CreatureStruct(gameStruct, null, null, null, Vector2.zero, Vector2.zero, 10, null, Vector2.zero, false, 0, 0, 0, 1, false, NetID.zero, 0, null, false, CreatureSpawnType.Regular);
            // The creature struct gets a master net id and is inserted before the player struct
            // refers to it by that id.
            cs.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
            gameStruct.netIDDatabase.InsertCreatureStruct(cs);
            cs.creature = creature;
            var playerStruct = new PlayerStruct(NetID.zero, "P1", default, 0, null);
            playerStruct.AssignNewNetID(gameStruct.netIDDatabase, NetIDType.Master);
            gameStruct.netIDDatabase.InsertPlayerStruct(playerStruct);
            // The player finds its creature through this net id, looked up in the game struct's
            // database.
            playerStruct.creatureNetID = cs.netID;

            Player player = Add<Player>("Player", false);
            player.playerStruct = playerStruct;
            player.jump = Add<InputAction>("jump", false);
            player.jump.id = InputActionID.Creature_Jump;
            player.interact = Add<InputAction>("interact", false);
            player.interact.id = InputActionID.Creature_Interact;
            player.moveWest = Add<InputAction>("moveWest", false);
            player.moveWest.id = InputActionID.Creature_MoveWest;
            player.moveEast = Add<InputAction>("moveEast", false);
            player.moveEast.id = InputActionID.Creature_MoveEast;
            return player;
        }

        /// <summary>One frame with the body at the given place and the action pressed, or released.</summary>
        static void FrameWith(InputAction action, bool up, Vector2 bodyAt, Creature creature)
        {
            creature.body.transform.position = bodyAt;
            // Press sets isDown and release sets isUp. Both flags are cleared after the frame
            // runs, so the next frame sees nothing held.
            if (up) action.isUp = true; else action.isDown = true;
            PlayerLoop.RunFrame();
            action.isDown = action.isUp = false;
        }

        [Fact]
        public void Recording_IsStoredAndPlayedBackOntoACreatureAtItsTimes()
        {
            Creature recorded = NewCreature("recorded");
            Player player = NewPlayerWithCreature(recorded);
            InputActionRecorder recorder = Add<InputActionRecorder>("recorder", true);
            recorder.RecordActionsForPlayer(player);

            // Presses land on frames 1, 4, 7 and 10, three frames apart, each at its own body
            // position.
            FrameWith(player.moveEast, false, new Vector2(1, 2), recorded);
            PlayerLoop.RunFrames(2);
            FrameWith(player.jump, false, new Vector2(3, 2), recorded);
            PlayerLoop.RunFrames(2);
            FrameWith(player.moveEast, true, new Vector2(5, 4), recorded);
            PlayerLoop.RunFrames(2);
            // Two presses in one frame are both kept.
            player.interact.isDown = true;
            FrameWith(player.moveWest, false, new Vector2(6, 4), recorded);
            player.interact.isDown = false;
            PlayerLoop.RunFrames(2);
            // Five records: east pressed, jump, east released, then interact and west from the
            // same frame.
            Assert.Equal(5, recorder.recording.records.Count);
            // Record 2 is the release of moveEast, the only Up in the recording.
            Assert.Equal(InputActionState.Up, recorder.recording.records[2].actionState);

            // Stored as the recorder stores it (its writer's whole buffer), under a streaming asset.
            var writer = new NetDataWriter();
            recorder.recording.AddBytesToWriter(writer);
            string assetID = "recording-" + Guid.NewGuid().ToString("N");
            string path = Path.Combine(Application.streamingAssetsPath, assetID + ".bytes");
            Directory.CreateDirectory(Application.streamingAssetsPath);
            // writer.Data can run past the written bytes, yet the loaded records must still equal
            // the originals.
            System.IO.File.WriteAllBytes(path, writer.Data);
            InputActionRecording loaded;
            // The file is deleted even if loading throws.
            try { loaded = StreamingAssets.GetInputActionRecording(assetID); }
            finally { System.IO.File.Delete(path); }
            Assert.Equal(recorder.recording.records, loaded.records);
            // A missing asset gives nothing.
            Assert.Null(StreamingAssets.GetInputActionRecording(assetID));

            // Played back: the creature starts where the recording did and gets each input when
            // its time comes.
            Creature actor = NewCreature("actor");
            InputActionRecordPlayer recordPlayer = Add<InputActionRecordPlayer>("record player", true);
            recordPlayer.creature = actor;
            actor.recordPlayer = recordPlayer;
            // Playback moves the creature straight to the first record's position, (1,2), before
            // any frame runs.
            recordPlayer.PlayRecording(loaded);
            Assert.Equal(new Vector3(1, 2, 0), actor.body.transform.position);
            Assert.Equal(Direction.None, actor.body.pendingMovementDirection);
            // After two frames the east press has been applied but the jump, recorded three frames
            // later, has not.
            PlayerLoop.RunFrames(2);
            Assert.Equal(Direction.East, actor.body.pendingMovementDirection);
            Assert.False(actor.body.JumpValue);
            PlayerLoop.RunFrames(3);
            Assert.True(actor.body.JumpValue);
            Assert.Equal(new Vector3(3, 2, 0), actor.body.transform.position);
            Assert.Equal(Direction.East, actor.body.pendingMovementDirection);
            PlayerLoop.RunFrames(3);
            Assert.Equal(Direction.None, actor.body.pendingMovementDirection);
            Assert.False(actor.body.interact);
            // The player stays enabled until the last record, the frame with interact and west, is
            // applied; after that it is disabled.
            Assert.True(recordPlayer.enabled);
            PlayerLoop.RunFrames(3);
            Assert.True(actor.body.interact);
            Assert.Equal(Direction.West, actor.body.pendingMovementDirection);
            Assert.Equal(new Vector3(6, 4, 0), actor.body.transform.position);
            Assert.False(recordPlayer.enabled);
        }
    }
}
