/*
 * Shows a panel of item modifiers, either for a treasure chest's item compared against what the
 * viewing creature has equipped, or for a creature's main item. Groups are pooled: each refresh
 * hard-resets every current group and moves it to availableGroups, then reuses the last pooled
 * group or instantiates a copy of groupPrefab. Visibility is kept per frame:
 * PositionOntoWorldPoint sets hasMovedThisFrame, and ModifierUIDisabler's LateUpdate hides the
 * panel when the flag is unset, otherwise clears it for the next frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
	public class ModifierUI:TallowBehaviour {
		[Header("Modifier UI")]
		public ModifierUIGroup groupPrefab;
		public HUD_Singleplayer hud;
		public RectTransform thisRectTransform;
		public bool hasMovedThisFrame;

		[Header("Assigned @ Runtime")]
		public List<ModifierUIGroup> availableGroups = new List<ModifierUIGroup>();
		public List<ModifierUIGroup> currentGroups = new List<ModifierUIGroup>();
		public DungeonRoomObject_TreasureChest currentChest;

		public void SetPrefabsInactive() {
			groupPrefab.SetInactiveIfNeeded();
			groupPrefab.modifierDiv_attackPower.SetInactiveIfNeeded();
			groupPrefab.modifierDiv_maxHealth.SetInactiveIfNeeded();
		}

		/// <summary>
		/// Screen-space distance from the first group's top point to the bottom point of its last
		/// generic div, or 0 with no groups; it reads the last div, so that group needs at least
		/// one.
		/// </summary>
		public float PixelHeight {
			get {
				if (currentGroups.Count == 0) return 0f;
				ModifierUIGroup group = currentGroups[0];
				Transform topPoint = group.topPoint;
				List<ModifierUIDiv> divs = group.divPool_generic.currentDivs;
				Transform bottomPoint = divs[divs.Count-1].bottomPoint;

				Camera hudCamera = game.hudCamera;
				Vector2 topPointScreenPosition = hudCamera.WorldToScreenPoint(topPoint.position);
				Vector2 bottomPointScreenPosition = hudCamera.WorldToScreenPoint(bottomPoint.position);
				return Mathf.Abs(topPointScreenPosition.y - bottomPointScreenPosition.y);
			}
		}

		public bool ModifierUIIsVisible {
			get { return gameObject.activeInHierarchy; }
		}

		/// <summary>
		/// Still sets hasMovedThisFrame, so the disabler keeps the panel active this frame while it
		/// sits far outside the view.
		/// </summary>
		public void MoveOffscreenForAFrame() {
			PositionOntoWorldPoint(new Vector2(-9000f,-9000f));
		}

		public void HideModifierUINow() {
			SetInactiveIfNeeded();
		}

		public void PositionOntoWorldPoint(Vector2 worldPoint) {
			if (currentGroups.Count > 0) {
				Vector2 groupSize = currentGroups[0].divContainer_rectTransform.sizeDelta;
				// Centres the panel on the point: a width of 101 gives floor(50.5) = 50, so localX
				// is -50.
				float localX = -Mathf.FloorToInt(groupSize.x * 0.5f);
				// Offsets by the group's height plus 58 pixels, floored: a height of 40.3 gives
				// 98.
				float localY = Mathf.FloorToInt(groupSize.y + 58f);

				thisRectTransform.anchoredPosition = GameCamera.ConvertWorldPointToPixelPointWithUIScaling(worldPoint, localX, localY);
				hasMovedThisFrame = true;
			}
		}

		public void SetForTreasureChest(DungeonRoomObject_TreasureChest chest, Creature creatureViewingChest) {
			currentChest = chest;

			InventoryItemStruct itemStruct = chest.chestStruct.ItemStruct;
			InventoryItemStruct equippedItemStruct = creatureViewingChest.creatureStruct.GetBestEquippedItemStructForComparisonAgainst(itemStruct);
			_SetForInventoryItemStruct(itemStruct, false, equippedItemStruct, ForceBool.Inherit, creatureViewingChest);

			game.bigRoomName.BeginFadingOutIfNeeded();
		}

		public void SetForInventoryItem(Creature creature, ForceBool forceAnimate) {
			currentChest = null;
			_SetForInventoryItemStruct(creature.creatureStruct.MainItemStruct, true, null, forceAnimate, null);
		}

		void _SetForInventoryItemStruct(InventoryItemStruct itemStruct, bool repositionForCouchCoopIfNeeded, InventoryItemStruct equippedItemStruct, ForceBool forceAnimate, Creature creatureViewingChest) {
			// Removes from the end so indexes stay valid, resetting each group before it goes back
			// to the pool.
			while (currentGroups.Count > 0) {
				int index = currentGroups.Count - 1;

				ModifierUIGroup group = currentGroups[index];
				currentGroups.RemoveAt(index);
				group.HardResetModifierUIGroup();

				availableGroups.Add(group);
			}

			// A null item gives a null ID, and null > NONE is false, so nothing is shown and the
			// panel is left with no groups.
			int? itemTemplateID = itemStruct?.netID.ushortValue;
			const int NONE = 0;

			if (itemTemplateID > NONE) {
				ModifierUIGroup newGroup;
				int availableCount = availableGroups.Count;
				if (availableCount > 0) {
					int lastIndex = availableCount - 1;
					newGroup = availableGroups[lastIndex];
					availableGroups.RemoveAt(lastIndex);

					// Moves the reused group after its siblings so it renders on top of them.
					newGroup.transform.SetAsLastSibling();
				}
				else {
					newGroup = Instantiate(groupPrefab, groupPrefab.transform.parent);
					newGroup.HardResetModifierUIGroup();
				}
				currentGroups.Add(newGroup);

				ModifierUIView uiView = ModifierUIView.Full;
				bool isInPlayerNotch = false;
				newGroup.ProcessInventoryItemStruct(itemStruct, equippedItemStruct, InventoryActionIntention.SelfManaging, forceAnimate, isInPlayerNotch, creatureViewingChest, uiView);
				newGroup.SetActiveIfNeeded();

				if (repositionForCouchCoopIfNeeded) RepositionForCouchCoopIfNeeded();
				// The panel and its hide timer start only with a HUD assigned and at least one
				// human player.
				if (hud && game.TotalHumanPlayers > 0) {
					SetActiveIfNeeded();
					hud.hudModifierUITimer.BeginTimer();
				}
			}
		}

		public void RepositionForCouchCoopIfNeeded() {
			// Applies only to a HUD that is not the singleplayer one.
			if (hud && hud != game.hud_singleplayer) {
				Canvas.ForceUpdateCanvases();//Need force here because we modify the offset immediately
				Vector2 offset = hud.modifierItemContainer.anchoredPosition;
				RectTransform groupRectTransform = currentGroups[0].divContainer_rectTransform;
				// Sets the container's y offset to the group's height after the forced layout pass
				// above.
				offset.y = groupRectTransform.sizeDelta.y;
				hud.modifierItemContainer.anchoredPosition = offset;

				groupRectTransform.anchoredPosition = new Vector2(0, 14f);
			}
		}
	}

	public class ModifierUIDisabler:TallowBehaviour {
		[Header("ModifierUI Disabler")]
		public ModifierUI modifierUI;

		/// <summary>
		/// Runs after the frame's Update calls have had their chance to position the panel.
		/// </summary>
		void LateUpdate() {
			if (!modifierUI.hasMovedThisFrame) {
				modifierUI.HideModifierUINow();
			}
			else {
				modifierUI.hasMovedThisFrame = false;
			}
		}
	}
}
