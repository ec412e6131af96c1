/*
 * Entry point for creating a new dungeon room: a menu item with a localised title, description and
 * launch-editor confirm label. Confirming it starts the room editor's editing session.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_StartCreatingRoom : Action
    {
        public override string Title
        {
            get
            {
                return GetString("DungeonRoomEditor_DungeonEditor");
            }
        }
        public override string Description
        {
            get
            {
                return GetString("DungeonRoomEditor_Sentence_CreateANewRoom");
            }
        }
        /// <summary>
        /// Replaces the base confirm button label with the localised launch-editor string.
        /// </summary>
        public override string ConfirmText
        {
            get
            {
                return GetString("DungeonRoomEditor_LaunchEditor");
            }
        }

        public override void ExecuteAction()
        {
            dungeonRoomEditor.StartEditing();
        }
    }
}
