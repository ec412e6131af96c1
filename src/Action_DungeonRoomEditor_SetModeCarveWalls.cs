/*
 * Menu action that switches the dungeon room editor into wall-carving mode.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_SetModeCarveWalls : Action
    {
        public override void ExecuteAction()
        {
            dungeonRoomEditor.SetModeCarveWalls();
        }
    }
}
