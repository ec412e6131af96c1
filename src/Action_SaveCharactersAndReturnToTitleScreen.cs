/*
 * Two-step save-and-quit. The first action shows a one-second saving alert tagged SavingCharacters
 * with Phase2 as its delayed action. Phase2 calls SAVE.GAME with true, so the result alert is
 * flagged to return to the title screen.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_SaveCharactersAndReturnToTitleScreen : Action
    {
        public override string Title
        {
            get
            {
                return GetString("Save_SaveAndReturnToTitle");
            }
        }
        public override string Description
        {
            get
            {
                return GetString("Save_SaveAndReturnToTitle_Description");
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
            new Alert(GetString("COMMON_Save"), GetString("Save_SavingGame"), new Action_SaveCharactersAndReturnToTitleScreen_Phase2(), 1f) { id = AlertID.SavingCharacters }.ShowAlert();
        }
    }

    [Serializable]
    public class Action_SaveCharactersAndReturnToTitleScreen_Phase2 : Action
    {
        public override void ExecuteAction()
        {
            // true becomes the result alert's returnToTitleScreenInsteadOfClosing, whether or not
            // the save succeeded.
            SAVE.GAME(true);
        }
    }
}
