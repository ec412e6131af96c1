/*
 * Keeps one name label pinned over a creature in screen space and hides it while any reason is in
 * its hide list. It sends itself back to the canvas pool when the creature or its body disappears.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	using UnityEngine.UI;

	public class CreatureNameLabel : TallowBehaviour {
		[Header("Creature Name Label")]
		public RectTransform rectTransform;
		[Header("Assigned @ Runtime")]
		public Creature creature;
		[Header("Assigned @ Runtime")]
		[SerializeField] private List<ThingHidingLabel> thingsHidingLabel = new List<ThingHidingLabel>();
		[SerializeField] private Text textComponent_hidden;
		[SerializeField] private Text textComponent_visible;
		[SerializeField] private Image background;
		[SerializeField] private Image arrow;
		public Shaker shaker;

		/// <summary>
		/// Hide reasons are kept in a List, so the same reason can be added twice. List.Remove
		/// takes out one entry, so a reason added twice needs two removals before the label shows
		/// again.
		/// </summary>
		public bool IsBeingHiddenByThing(ThingHidingLabel thing) {
			return thingsHidingLabel.Contains(thing);
		}

		public void AddThingToHideLabel(ThingHidingLabel thing) {
			thingsHidingLabel.Add(thing);
			UpdateVisibility();
		}

		public void RemoveThingToShowLabel(ThingHidingLabel thing) {
			thingsHidingLabel.Remove(thing);
			UpdateVisibility();
		}

		/// <summary>
		/// The label is visible only when the list is empty, and this toggles the whole GameObject.
		/// </summary>
		void UpdateVisibility() {
			bool visible = thingsHidingLabel.Count == 0;
			gameObject.SetActive(visible);
		}

		public void SetNameLabelText(string newText) {
			textComponent_hidden.text = newText;
			textComponent_visible.text = newText;
		}

		public void SetBackgroundColor(Color color) {
			background.color = color;
			if (arrow) {
				arrow.color = color;
			}
		}

		public void LateUpdate() {
			if (!creature) {
				ReturnCreatureNameLabelToPool();
				return;
			}
			CreatureBody creatureBody = creature.body;
			if (!creatureBody) {
				ReturnCreatureNameLabelToPool();
				return;
			}
			Vector2 screenPosition;
			if (creature.gameObject.activeSelf) {
				// While the creature object is inactive, the label is parked at (-1000, -1000),
				// off screen.
				screenPosition = (Vector2)game.MainUnityCamera.WorldToScreenPoint(creatureBody.NameLabelWorldPosition);
			} else {
				screenPosition = new Vector2(-1000f, -1000f);
			}
			rectTransform.anchoredPosition = screenPosition;
		}

		public void ReturnCreatureNameLabelToPool() {
			if (creature) {
				CreatureBody creatureBody = creature.body;
				// The body's reference is cleared only if it still points here, so a label
				// returned late does not detach a newer one.
				if (creatureBody && creatureBody.currentNameLabel == this) {
					creatureBody.currentNameLabel = null;
				}
			}
			creature = null;
			thingsHidingLabel.Clear();
			// Stops and resets the shaker so a reused label starts level and unshaken.
			shaker.enabled = false;
			Transform shakerTransform = shaker.transform;
			shakerTransform.localRotation = Quaternion.identity;
			shakerTransform.localPosition = Vector3.zero;
			game.creatureNameCanvas.availableLabels.Add(this);
			gameObject.SetActive(false);
		}
	}
}
