/*
 * Save command for the dungeon room editor. With no custom room name it shows a name-required
 * alert. Otherwise it pushes the saving-to-disk game state and shows a timed saving alert that
 * carries Phase2 as its delayed action.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_SaveRoom_Phase1 : Action
    {
        public override string Title
        {
            get
            {
                return GetString("DungeonRoomEditor_Save");
            }
        }
        public override string Description
        {
            get
            {
                return GetString("DungeonRoomEditor_Sentence_SaveYourDungeonRoomToDisk");
            }
        }

        public override void ExecuteAction()
        {
            Alert alert;
            // An empty or missing name leaves the game state stack untouched, and the alert's only
            // button is the alert box's dismiss-OK action.
            if (dungeonRoomEditor.customRoomName.IsNullOrEmpty)
            {
                alert = new Alert(GetString("COMMON_NameRequired"), GetString("DungeonRoomEditor_Sentence_EnterNameForDungeonRoom"), alertBox.action_dismissAlert_ok);
            }
            else
            {
                game.AddGameStateToStack(db.gameState_dungeonRoomEditor_savingToDisk);
                alert = new Alert(GetString("DungeonRoomEditor_SavingRoom"), GetString("DungeonRoomEditor_Sentence_SavingDungeonRoomToDisk"), new Action_DungeonRoomEditor_SaveRoom_Phase2(), 0.75F);
            }
            alert.ShowAlert();
        }
    }
}
