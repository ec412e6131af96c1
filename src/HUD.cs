/*
 * Base class for HUD variants. It holds shared references such as the tooltips, the damage bar and
 * the healthbar width, and declares virtual hooks that are empty here and filled in by subclasses.
 * SetEverything pushes a creature's whole state through those hooks with animation off, so on this
 * base class it only has an effect through overrides. The healthbar fade colour setters and
 * DisableHUD are the only members that act on their own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
	public class HUD : TallowBehaviour {
		[Header("HUD")]
		public Tooltip _currentItemTooltip;
		public Tooltip _roomNameTooltip;
		public Tooltip _interactableTooltip;
		/// <summary>
		/// Full width of the healthbar; DamageBar scales the yellow strip against it.
		/// </summary>
		public float healthbarMaxWidth;
		public DamageBar damageBar;
		public CreatureStatusPanel statusPanel;
		public UIObstructor uiObstructor;
		[Header("Portrait Touch Area")]
		public TouchArea portraitTouchArea;

		[Header("Corners")]
		public Image[] cornerImages;

		[Header("Healthbar Stuff")]
		[SerializeField] private Image healthbarFadeBesideWhiteLine;
		[SerializeField] private Color healthbarFade_color_red;
		[SerializeField] private Color healthbarFade_color_green;


		/// <summary>
		/// All value setters are called with animation off, and the inventory item with
		/// ForceBool.Inherit.
		/// </summary>
		public void SetEverything(Creature creature) {
			SetPortrait(creature);
			SetLevel(creature);
			SetHealth(creature, false);
			SetAttackPower(creature);
			SetGold(creature, false);
			SetHealthPotions(creature, false);
			SetKeys(creature, false);
			SetSouls(creature, false);
			SetInventoryItem(creature, ForceBool.Inherit);
			SetInteractable(creature);
			SetName(creature);
			// The connection status and the crown are set from the creature's parent player
			// struct, not from the creature.
			PlayerStruct playerStruct = creature.creatureStruct.ParentPlayerStruct;
			SetConnectionStatus(playerStruct);
			SetPartyLeaderCaptainCrown(playerStruct);
		}
		/// <summary>
		/// These two hooks take a duration but do nothing unless a subclass overrides them.
		/// </summary>
		public virtual void MakePortraitTurnPurple(float duration) {}
		public virtual void MakePortraitTurnGreen(float duration) {}
		public void SetHealthbarFadeColorRed() {
			healthbarFadeBesideWhiteLine.color = healthbarFade_color_red;
		}
		public void SetHealthbarFadeColorGreen() {
			healthbarFadeBesideWhiteLine.color = healthbarFade_color_green;
		}

		/// <summary>
		/// The overlays and anchor points return null unless a subclass overrides them, so callers
		/// have to handle null.
		/// </summary>
		public virtual Overlay CouchCoopStunOverlay => null;
		public virtual Overlay CouchCoopPoisonOverlay => null;

		public virtual void OnGameAwake() { }

		// these are really just for Couch Co-Op
		public virtual void OnScreenResolutionChanged(int playerIndex, int totalPlayers) {}
		public virtual void OnCreatureDied() {}
		public virtual void SetPartyLeaderCaptainCrown(PlayerStruct playerStruct) {}
		public virtual void SetConnectionStatus(PlayerStruct playerStruct) {}
		public virtual void SetPortrait(Creature creature) {}
		public virtual void SetLevel(Creature creature) {}
		public virtual void SetHealth(Creature creature, bool splashBlood) {}
		public virtual void SetAttackPower(Creature creature) {}
		public virtual void SetGold(Creature creature, bool animate) {}
		public virtual void SetHealthPotions(Creature creature, bool animate) {}
		public virtual void SetKeys(Creature creature, bool animate) {}
		public virtual void SetSouls(Creature creature, bool animate) {}
		public virtual void SetInventoryItem(Creature creature, ForceBool forceAnimate) {}
		public virtual void SetInteractable(Creature creature, bool forceUpdateTextForChest = false) {}
		public virtual void SetQuickHealButton(Creature creature) {}
		public virtual void SetName(Creature creature) {}
		public virtual void ShakeAllPanels(Player player) {}
		public virtual void AnimateSoulsText() {}
		public virtual void AnimateFullHealOverlay() {}
		public virtual RectTransform TopLeftPoint => null;
		public virtual RectTransform TopRightPoint_CouchCoop => null;

		/// <summary>
		/// Important! Some instances of HUD do NOT have this.
		/// </summary>
		public virtual ModifierUI ModifierUI => null;

		/// <summary>
		/// Deactivates the whole HUD object; SetCanvasEnabled is the separate hook for the canvas
		/// setting.
		/// </summary>
		public void DisableHUD() {
			gameObject.SetActive(false);
		}

#region Canvas
		/// <summary>
		/// Settings -> Interface -> HUD
		/// </summary>
		public virtual void SetCanvasEnabled(bool newEnabled) {
		}
#endregion
	}
}
