/*
 * Reduced singleplayer HUD that shows another player's name and whether they are offline. Most
 * stat setters are overridden as no-ops, the low-health gradient and particles are switched off,
 * and resolution changes are ignored. SetName and SetConnectionStatus are the only setters here
 * that change text.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Tallowmere2 {
	public class HUD_MiniPlayerPanel : HUD_Singleplayer {
		[Header("HUD_MiniPlayerPanel")]
		public Text text_name_hidden;
		public Text text_name_visible;
		public Text text_offline_visible;
		public override void OnScreenResolutionChanged(int playerIndex, int totalPlayers) {}
		protected override bool ShowLowHealthGradientAndParticles => false;
		public override void SetConnectionStatus(PlayerStruct playerStruct) {
			// The offline text appears only for ConnectionStatus.Offline; every other status hides
			// it.
			if (playerStruct.connectionStatus == ConnectionStatus.Offline) {
				text_offline_visible.text = GetString("COMMON_Offline");
				text_offline_visible.SetActiveIfNeeded();
			}else {
				// Online, hide the "offline text"
				text_offline_visible.SetInactiveIfNeeded();
			}
		}
		
		// hide some stuff for clarity (we're using mini-HUDs to detail what everyone has)
		public override void SetLevel(Creature creature) { }
		public override void SetAttackPower(Creature creature) { }
		public override void SetGold(Creature creature, bool animate) { }
		public override void SetHealthPotions(Creature creature, bool animate) { }
		public override void SetKeys(Creature creature, bool animate) { }
		public override void SetSouls(Creature creature, bool animate) { }
		public override void SetInventoryItem(Creature creature, ForceBool forceAnimate) { }
		public override void SetInteractable(Creature creature, bool forceUpdateTextForChest = false) { }
		public override void SetName(Creature creature) {
			string nameString = creature.creatureStruct.ParentPlayerStruct.Name;
			// The hidden and visible texts always receive the same name.
			text_name_hidden.text = nameString;
			text_name_visible.text = nameString;
		}
	}
}
