/*
 * Menu entry for one controller button binding of one player. The title is the action name with a
 * colon. The right panel shows the bound button's name in white, or a grey "<Unassigned>". In the
 * row, a bound button whose glyph sprite can be found appears as a right-aligned sprite; otherwise
 * grey "<Unassigned>" text appears there. Executing does nothing while an alert is showing.
 * Otherwise it pushes the button-listening game state for this player and binding, or, with no
 * controllers connected, shows a "controller required" alert.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public class Action_ControllerProfile_PromptUserToPressButtonForButtonBinding : Action
    {
        public Player player;
        public ControllerButtonBinding buttonBinding;
        public Action_ControllerProfile_PromptUserToPressButtonForButtonBinding(Player newPlayer, ControllerButtonBinding newButtonBinding)
        {
            player = newPlayer;
            buttonBinding = newButtonBinding;
        }

        public override string Title { get { return New.StringBuilder(buttonBinding.ActionName).AddColon().ToString(); } }
        public override string RightPanelTitle
        {
            get
            {
                // Starts as "ActionName: " and has the button name or the placeholder appended.
                StringBuilder title = New.StringBuilder(buttonBinding.ActionName).AddColonAndSpace();
                // Null means unbound, shown as grey "<Unassigned>".
                if (buttonBinding.mainButtonID == InputDeviceButtonID.Null) //If it's not bound...
                    return title.Add(CanvasMenu.WrapStringAsGrey(Unassigned)).ToString();

                string buttonName = buttonBinding.GetButtonNameForPlayer(player);
                // Even a bound button falls back to grey "<Unassigned>" when its name for this
                // player is empty.
                if (Has.Length(buttonName))
                    buttonName = buttonName.WrapAsWhite();
                else
                    buttonName = CanvasMenu.WrapStringAsGrey(Unassigned);

                return title.Add(buttonName).ToString();
            }
        }

        /// <summary>
        /// Needs both a bound main button and a sprite. A bound button whose glyph profile is
        /// missing fails this test, so the row shows text instead of a sprite.
        /// </summary>
        bool ButtonIsValid { get { return buttonBinding.mainButtonID != InputDeviceButtonID.Null && RightAlignedSprite != null; } }
        /// <summary>
        /// The exact inverse of ButtonIsValid, so the row shows either the sprite or the text,
        /// never both.
        /// </summary>
        public override bool UsesRightAlignedText { get { if (!ButtonIsValid) return true; return false; } }
        public override string RightAlignedText
        {
            get
            {
                if (!ButtonIsValid)
                    return CanvasMenu.WrapStringAsGrey(Unassigned);

                // Unused while the sprite is shown, since UsesRightAlignedText is false then.
                return "";
            }
        }
        /// <summary>
        /// Built on every access as "&lt;", then the localised word, then "&gt;".
        /// </summary>
        string Unassigned { get { return New.StringBuilder("<").Add(GetString("COMMON_Unassigned")).Add(">").ToString(); } }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile { get { return db.glyphProfile_touchscreenCog; } }
        public override bool UsesRightAlignedSprite { get { return ButtonIsValid; } }
        public override Sprite RightAlignedSprite
        {
            get
            {
                // Returns early for an unbound button, so GetButton is never asked for the Null
                // ID.
                if (buttonBinding.mainButtonID == InputDeviceButtonID.Null)
                    return null;

                //Get button/sprite info...
                InputDeviceButton button = player.GetControllerForDisplayPurposes().GetButton(buttonBinding.mainButtonID);
                if (button.glyphProfile)
                    return button.glyphProfile.sprite;
                else Debug.LogWarning("WARNING: button does not have a glyphProfile", button);

                // Reached only after the warning. The null sprite then makes ButtonIsValid false.
                return null;
            }
        }

        public override string Description { get { return New.StringBuilder(buttonBinding.ActionDescription).ToString(); } }
        public override string ConfirmText { get { return New.StringBuilder(GetString("COMMON_Edit")).AddThreeDots().ToString(); } }
        public override void ExecuteAction()
        {
            // Stops a second prompt from opening over an alert that is already showing.
            if (alertBox.State == AlertBoxState.Hidden) //If there's no current alert...
            {
                if (game.TotalControllersConnected > 0)
                    db.gameState_listeningForControllerButton.PrepAndAddToStack(player, buttonBinding);
                else
                {
                    StringBuilder description = New.StringBuilder(GetString("Controller_NoControllersAreConnected")).AddDoubleNewLine().Add(GetString("Controller_ConnectAControllerAndTryAgain"));
                    // The alert's only button dismisses it; nothing else happens.
                    Alert alert = new Alert(GetString("Controller_ControllerRequired"), description.ToString(), alertBox.action_dismissAlert_ok);
                    alert.ShowAlert();
                }
            }
        }
    }
}
