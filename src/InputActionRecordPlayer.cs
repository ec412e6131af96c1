/*
 * Replays a recording on one creature in real time: PlayRecording stores it, resets the index and
 * enables the component, and each Update applies every record whose time has come, disabling
 * itself once all are applied.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class InputActionRecordPlayer : TallowBehaviour
	{
		[Header("InputActionRecordPlayer")]
		public Creature creature;
		[Header("Assigned @ Runtime")]
		public InputActionRecording recording;
		public float timeStarted;
		public int currentIndex;
	
		public void PlayRecording (InputActionRecording newRecording)
		{
			recording = newRecording;
			timeStarted = time.time;
			currentIndex = 0;
			// Requires at least one record, since the body snaps to the first record's position.
			creature.body.transform.position = recording.records[0].creatureBodyPosition;
			enabled = true;
		}

		void Update ()
		{
			var currentTime = time.time - timeStarted;
			// Several records can apply in one frame; the loop stops at the first future record,
			// so records must be in ascending time order, and currentIndex keeps each from being
			// applied twice.
			for (var index = currentIndex; index < recording.records.Count; index++)
			{
				var record = recording.records[index];
				if (record.time > currentTime)
					break;
				record.ApplyToCreatureBody(creature.body);
				currentIndex++;
			}

			if (currentIndex >= recording.records.Count)
			{
				enabled = false;
				Debug.Log("FINISHED PLAYING RECORDING");
			}
		}
	} //class InputActionRecordPlayer : TallowBehaviour
} //namespace Tallowmere2
