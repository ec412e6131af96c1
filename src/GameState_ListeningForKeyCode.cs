using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// The keyboard twin of GameState_ListeningForControllerButton: waits for a key (or a
    /// modifier and a key) and makes it the binding's main key combo. Escape cancels.
    /// </summary>
    public class GameState_ListeningForKeyCode : GameState
    {
        private static readonly KeyCode[] ModifierKeyCodes =
        {
            KeyCode.LeftShift, KeyCode.RightShift, KeyCode.LeftControl, KeyCode.RightControl, KeyCode.LeftAlt, KeyCode.RightAlt,
        };

        [Header("GameState: ListeningForKeyCode")]
        public KeyCodeBinding keyCodeBinding;

        /// <summary>
        /// A modifier pressed on its own; if it is let go before another key, it is bound alone.
        /// </summary>
        private KeyCode pendingModifierKeyCode;
        private readonly List<KeyCode> comboKeyCodes = new List<KeyCode>();

        private void Awake()
        {
            // Stays disabled until it is on the stack, so Update does not run early.
            enabled = false;
        }

        public override void _OnBecameCurrentState()
        {
            enabled = true;
            pendingModifierKeyCode = KeyCode.None;

            var alert = new Alert(New.StringBuilder(keyCodeBinding.ActionName).AddColonAndSpace().Add(GetString("Keyboard_AssignKey")).ToString(), GetString("Keyboard_AssignKey_Description"), null);
            alert.id = AlertID.ListeningForKeyCode;
            alert.ShowAlert();
        }

        void Update()
        {
            if (alertBox.State != AlertBoxState.Showing) return;

            if (KeyCode.Escape.IsDown())
            {
                alertBox.cancelSoundProfile.PlaySoundEffect();
                CloseAlertBox();
                return;
            }

            // Only keys with a name in the database can be bound; the first one down wins, with
            // the modifiers held at that moment. Actions marked so refuse the arrow keys.
            bool preventArrowKeys = db.playerPrefab.GetInputAction(keyCodeBinding.inputActionID).preventArrowKeysFromBeingAssigned;
            foreach (KeyCode keyCode in db.dict_keyCodes_customKeyCodes.Keys)
            {
                if (keyCode == KeyCode.Escape || IsModifier(keyCode) || !keyCode.IsDown()) continue;
                if (preventArrowKeys && (keyCode == KeyCode.UpArrow || keyCode == KeyCode.DownArrow || keyCode == KeyCode.LeftArrow || keyCode == KeyCode.RightArrow)) continue;

                comboKeyCodes.Clear();
                foreach (KeyCode modifierKeyCode in ModifierKeyCodes)
                {
                    if (modifierKeyCode.IsHeld()) comboKeyCodes.Add(modifierKeyCode);
                }
                comboKeyCodes.Add(keyCode);
                AssignKeyCodeCombo(new KeyCodeCombo(comboKeyCodes.ToArray()));
                return;
            }

            if (pendingModifierKeyCode != KeyCode.None && !pendingModifierKeyCode.IsHeld())
            {
                AssignKeyCodeCombo(new KeyCodeCombo(pendingModifierKeyCode));
                return;
            }
            foreach (KeyCode modifierKeyCode in ModifierKeyCodes)
            {
                if (modifierKeyCode.IsDown()) pendingModifierKeyCode = modifierKeyCode;
            }
        }

        static bool IsModifier(KeyCode keyCode) => System.Array.IndexOf(ModifierKeyCodes, keyCode) >= 0;

        void AssignKeyCodeCombo(KeyCodeCombo newKeyCodeCombo)
        {
            var oldKeyCodeCombo = keyCodeBinding.mainKeyCodeCombo;
            keyCodeBinding.mainKeyCodeCombo = newKeyCodeCombo;
            // The profile is marked edited and saved only when the keys really changed.
            if (oldKeyCodeCombo == null || !System.Linq.Enumerable.SequenceEqual(oldKeyCodeCombo.keyCodes, newKeyCodeCombo.keyCodes))
            {
                keyCodeBinding.keyboardProfile.HasBeenEdited = true;
                Options.CommitOptionsFileToDisk();
            }
            canvasMenu.leftPanel.UpdateMenuItemAppearances();
            canvasMenu.UpdateRightPanelAndButtons();

            alertBox.confirmSoundProfile.PlaySoundEffect();
            CloseAlertBox();
        }

        void CloseAlertBox()
        {
            // As in the controller twin: stop polling, leave the stack, and block input so the
            // key that closed the prompt isn't also read by the menu beneath.
            enabled = false;
            game.RemoveGameStateFromStack(this);
            alertBox.ClearAlertsWithID(AlertID.ListeningForKeyCode);
            game.inputPreventer.PreventInput();
        }
    }
}
