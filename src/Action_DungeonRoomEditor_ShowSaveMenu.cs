/*
 * Menu action that asks the dungeon room editor to open its save menu.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_ShowSaveMenu : Action
    {
        public override void ExecuteAction()
        {
            dungeonRoomEditor.ShowSaveMenu();
        }
    }
}
