/*
 * Builds the label for one row of the controls panel from a player's input action, then turns the
 * row's border green while that action is held. Init must run before OnUpdate, because it resolves
 * inputAction, and for the movement row also inputAction2, which OnUpdate reads on every call.
 * Keyboard devices get coloured key names in the text and a hidden glyph. Other devices get
 * space-padded text with a sprite glyph shown beside it.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
namespace Tallowmere2 {
	public class ControlsPanelRow : TallowBehaviour {
		[Header("Controls Panel Row")]
		public InputActionID inputActionID;
		public Text text;
		public Image border;
		public Image glyph;
		[Header("Assigned @ Runtime")]
		public InputAction inputAction; // always used
		public InputAction inputAction2; // sometimes used
		public void Init(Player player) {
			inputAction = player.GetInputAction(inputActionID);
			// Build text
			StringBuilder sb = new StringBuilder();
			// The move-west row stands for both horizontal directions, so it also fetches the
			// move-east action and is labelled "Move" rather than with its own name.
			bool isMovement = inputActionID == InputActionID.Creature_MoveWest;
			bool isToggle = inputActionID == InputActionID.ToggleControlsPanel;
			if (isMovement) {
				inputAction2 = player.GetInputAction(InputActionID.Creature_MoveEast);
				sb.Add(GetString("COMMON_Move"));
			}else if (isToggle) {
				sb.Add(GetString("COMMON_Toggle"));
			}else {
				sb.Add(inputAction.Name);
			}
			// With no input device, the glyph is left untouched and the text holds only the label.
			if (player.InputDevice) {
				if (player.InputDevice.usesKeyboardKeys) {
					glyph.SetInactiveIfNeeded();
					bool useGlyphs = false;
					
					if (isToggle) {
						// The toggle row discards its label and becomes "[key] Toggle ", with the
						// bracketed key coloured.
						sb.Clear();
						sb.Add("<color=#ddac00>[");
						sb.Add(inputAction.MainKeyCodeCombo.GetLocalisedName(useGlyphs));
						sb.Add("]</color> ");
						sb.Add(GetString("COMMON_Toggle"));
						sb.Add(" ");
					}else {
						sb
							.AddColon()
							.AddNewLine()
							.Add("<color=#ddac00>")
							.Add(inputAction.MainKeyCodeCombo.GetLocalisedName(useGlyphs))
						;
						// inputAction2 is only assigned on the movement row, so only that row
						// joins a second key with " + ".
						if (inputAction2) {
							sb
								.Add(" + ")
								.Add(inputAction2.MainKeyCodeCombo.GetLocalisedName(useGlyphs))
							;
						}
						sb.Add("</color>");
					}
				}else {
					if (isToggle) {
						// Leading spaces leave room at the start of the text for the glyph image;
						// the toggle row uses one space fewer and adds a trailing space.
						sb.Insert(0, "        ");
						sb.Add(" ");
					}else {
						sb.Insert(0, "         ");
					}
					glyph.SetActiveIfNeeded();
					if (isMovement) {
						glyph.sprite = player.InputDevice.leftStickHorizontalGlyphSprite;
					}else {
						glyph.sprite = inputAction.ControllerButtonGlyph;
					}
				}
			}
			text.text = sb.ToString();
			border.color = game.controlsPanel.rowBorderColor_default;
		}
		public void OnUpdate() {
			bool isHeld;
			if (inputActionID == InputActionID.Creature_MoveWest) {
				// Either direction held lights the movement row, which relies on Init having set
				// inputAction2.
				isHeld = inputAction.isHeld || inputAction2.isHeld;
			}else {
				isHeld = inputAction.isHeld;
			}
			if (isHeld) {
				border.color = game.controlsPanel.rowBorderColor_green;
			}else {
				border.color = game.controlsPanel.rowBorderColor_default;
			}
		}
	}
}
