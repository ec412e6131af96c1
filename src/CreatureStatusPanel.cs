/*
 * Pools status labels. CreateLabel reuses a returned label or instantiates one beside the prefab,
 * tracks it in currentLabels and sets it up. Each label's ReturnToPool moves it back to
 * availableLabels.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Tallowmere2
{
	public class CreatureStatusPanel : TallowBehaviour {
		[Header("Creature Status Panel")]
		public CreatureStatusLabel labelPrefab;
		public List<CreatureStatusLabel> currentLabels = new List<CreatureStatusLabel>();
		public List<CreatureStatusLabel> availableLabels = new List<CreatureStatusLabel>();

		public void DisablePrefab() {
			labelPrefab.SetInactiveIfNeeded();
		}

		public CreatureStatusLabel CreateLabel(string newString, BuffProfile buffProfile, float buffDuration, float secondsElapsed) {
			CreatureStatusLabel label;
			if (availableLabels.Count > 0) {
				int lastIndex = availableLabels.Count-1;
				label = availableLabels[lastIndex];
				availableLabels.RemoveAt(lastIndex);
				// Moving a reused label to the last sibling places it after the labels already
				// showing.
				label.transform.SetAsLastSibling();
			} else {
				label = Instantiate(labelPrefab, labelPrefab.transform.parent);
			}
			currentLabels.Add(label);
			label.SetActiveIfNeeded();
			label.SetText(newString);
			label.ApplyBuffProfile(buffProfile);
			label.OnCreated(buffDuration, secondsElapsed);
			return label;
		}

		public void ReturnLabelsToPool() {
			// The loop ends only because each ReturnToPool removes its label from currentLabels.
			while (currentLabels.Count > 0) {
				int lastIndex = currentLabels.Count-1;
				currentLabels[lastIndex].ReturnToPool();
			}
		}
	}
}
