/*
 * Save command from the mini pause menu: shows a 0.75-second saving alert whose delayed action is
 * Action_SaveGameFromMiniPauseMenu_Phase2, and plays the alert box's save charge-up sound.
 */
using System;

namespace Tallowmere2
{
    public class Action_SaveGameFromMiniPauseMenu : Action
    {
        public override string Title
        {
            get
            {
                return GetString("COMMON_Save");
            }
        }

        public override void ExecuteAction()
        {
            new Alert(GetString("COMMON_Save"), GetString("Save_SavingGame"), new Action_SaveGameFromMiniPauseMenu_Phase2(), 0.75F) { id = AlertID.SavingCharacters }.ShowAlert();
            alertBox.saveGameChargeupSound.PlaySoundEffect();
        }
    }
}
