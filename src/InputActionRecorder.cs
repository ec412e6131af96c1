/*
 * Captures a player's jump, interact and west/east movement as records with the elapsed time and
 * creature position, then on Escape serialises the recording through
 * InputActionRecording.AddBytesToWriter and writes it to a fixed file.
 */
using System.IO;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	public class InputActionRecorder : TallowBehaviour
	{
		[Header("Assigned @ Runtime")]
		public Player player;
		public InputActionRecording recording;
		public float timeStarted;

		public void RecordActionsForPlayer (Player newPlayer)
		{
			// Sets the player, a fresh recording and the start time that Update relies on, then
			// enables the component.
			player = newPlayer;
			recording = new InputActionRecording();
			timeStarted = time.time;
			enabled = true;
			Debug.Log("RECORDING STARTED");
		}

		void Update ()
		{
			// Times are relative to timeStarted, the same kind of elapsed clock
			// InputActionRecordPlayer measures against.
			var currentTime = time.time - timeStarted;
			// Jump and interact record only presses, matching ApplyToCreatureBody, which ignores
			// their state.
			if (player.jump.isDown)
			{
				recording.records.Add(new InputActionRecord(player.jump.id, InputActionState.Down, currentTime, player.creature.body.transform.position));
			}
			if (player.interact.isDown)
			{
				recording.records.Add(new InputActionRecord(player.interact.id, InputActionState.Down, currentTime, player.creature.body.transform.position));
			}
			// Movement records both press and release so playback can stop the creature.
			if (player.moveWest.isDown)
			{
				recording.records.Add(new InputActionRecord(player.moveWest.id, InputActionState.Down, currentTime, player.creature.body.transform.position));
			}
			else if (player.moveWest.isUp)
			{ 
				recording.records.Add(new InputActionRecord(player.moveWest.id, InputActionState.Up, currentTime, player.creature.body.transform.position));
			}
			if (player.moveEast.isDown)
			{
				recording.records.Add(new InputActionRecord(player.moveEast.id, InputActionState.Down, currentTime, player.creature.body.transform.position));
			}
			else if (player.moveEast.isUp)
			{
				recording.records.Add(new InputActionRecord(player.moveEast.id, InputActionState.Up, currentTime, player.creature.body.transform.position));
			}
			if (KeyCode.Escape.IsDown())
			{
				StopRecordingAndSaveToDisk();
			}
		}

		void StopRecordingAndSaveToDisk ()
		{
			// Disabling first stops further records being added once the save begins.
			enabled = false;
			var writer = new NetDataWriter();
			recording.AddBytesToWriter(writer);
			const string path = @"C:\Tallowmere2_DevStuff\InputActionRecording.bytes";
			System.IO.File.WriteAllBytes(path, writer.Data);
			Debug.Log("RECORDING FINISHED. WRITTEN TO: " + path);
		}
	} //class InputActionRecorder : TallowBehaviour
} //namespace Tallowmere2
