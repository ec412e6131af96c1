/*
 * Menu action that asks the dungeon room editor to show its spawn-object category.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_ShowSpawnObjectCategory : Action
    {
        public override void ExecuteAction()
        {
            dungeonRoomEditor.ShowSpawnObjectCategory();
        }
    }
}
