/*
 * First step of listing saved dungeon room files: it pushes the retrieving-filenames game state
 * and shows a loading alert that carries Phase2 as its delayed action.
 */
using System;
using System.Text;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_RetrieveDungeonRoomFilenames_Phase1 : Action
    {
        public override string Description
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                builder.Add(GetString("DungeonRoomEditor_Sentence_LoadADungeonRoom"));
                return builder.ToString();
            }
        }

        public override void ExecuteAction()
        {
            game.AddGameStateToStack(db.gameState_dungeonRoomEditor_retrievingDungeonRoomFilenames);
            // The 0.75-second duration goes to the alert's unscaled timer, so Phase2 is only
            // handed over as a delayed action and is not run here.
            Alert alert = new Alert(GetString("DungeonRoomEditor_Loading"), GetString("DungeonRoomEditor_Sentence_LoadingDungeonRoomFiles"), new Action_DungeonRoomEditor_RetrieveDungeonRoomFilenames_Phase2(), 0.75F);
            alert.ShowAlert();
        }
    }
}
