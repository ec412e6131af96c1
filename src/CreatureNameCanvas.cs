/*
 * Pools name labels for creatures, giving one to each creature body. Returned labels are reused
 * before new ones are instantiated under this canvas.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Tallowmere2
{
	public class CreatureNameCanvas : TallowBehaviour {
		[Header("Creature Name Canvas")]
		public CreatureNameLabel labelPrefab;
		public List<CreatureNameLabel> availableLabels = new List<CreatureNameLabel>();

		void Awake() {
			labelPrefab.SetInactiveIfNeeded();
			SetInactiveIfNeeded();
		}

		public void CreateLabelForCreature(Creature creature, string stringToDisplay) {
			CreatureBody creatureBody = creature.body;
			// A body that already has a label keeps it, and the new text is ignored.
			if (creatureBody.currentNameLabel) {
				return;
			}
			CreatureNameLabel nameLabel;
			if (availableLabels.Count > 0) {
				int lastIndex = availableLabels.Count-1;
				nameLabel = availableLabels[lastIndex];
				availableLabels.RemoveAt(lastIndex);
			} else {
				nameLabel = Instantiate(labelPrefab, transform);
			}
			SetActiveIfNeeded();
			nameLabel.creature = creature;
			creatureBody.currentNameLabel = nameLabel;
			nameLabel.SetNameLabelText(stringToDisplay);
			// Positions the label right away so it is already over the creature when it is
			// activated.
			nameLabel.LateUpdate();
			nameLabel.SetActiveIfNeeded();
			SetActiveIfNeeded();
		}
	}
}
