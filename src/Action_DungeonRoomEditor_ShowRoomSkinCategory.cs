/*
 * Menu action that asks the dungeon room editor to show its room skin category.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_ShowRoomSkinCategory : Action
    {
        public override void ExecuteAction()
        {
            dungeonRoomEditor.ShowRoomSkinCategory();
        }
    }
}
