/*
 * Menu action that toggles the dungeon room editor's monster grid box.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_ToggleMonsterGridBox : Action
    {
        public override void ExecuteAction()
        {
            dungeonRoomEditor.ToggleMonsterGridBox();
        }
    }
}
