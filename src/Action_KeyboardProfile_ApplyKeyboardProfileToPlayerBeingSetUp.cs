/*
 * Menu entry that, when confirmed, assigns one keyboard profile to the player currently being set
 * up in game setup. Its title and confirm label are both the localised Select string.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_KeyboardProfile_ApplyKeyboardProfileToPlayerBeingSetUp : Action
    {
        public KeyboardProfile keyboardProfile;
        public Action_KeyboardProfile_ApplyKeyboardProfileToPlayerBeingSetUp(KeyboardProfile newKeyboardProfile)
        {
            keyboardProfile = newKeyboardProfile;
        }
        public override string Title
        {
            get
            {
                return GetString("COMMON_Select");
            }
        }
        public override string ConfirmText
        {
            get
            {
                return Title;
            }
        }

        public override void ExecuteAction()
        {
            // Overwrites any profile already set on that player; no other player is changed.
            game.gameSetup.playerBeingSetUp.keyboardProfile = keyboardProfile;
        }
    }
}
