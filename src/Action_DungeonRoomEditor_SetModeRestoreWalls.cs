/*
 * Menu action that switches the dungeon room editor into wall-restoring mode.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_SetModeRestoreWalls : Action
    {
        public override void ExecuteAction()
        {
            dungeonRoomEditor.SetModeRestoreWalls();
        }
    }
}
