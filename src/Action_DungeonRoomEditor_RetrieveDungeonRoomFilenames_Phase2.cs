/*
 * Delayed action queued by the Phase1 loading alert; it begins the platform's dungeon room file
 * loader.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_RetrieveDungeonRoomFilenames_Phase2 : Action
    {
        public override void ExecuteAction()
        {
            platform.dungeonRoomEditorFileLoader.Master_Begin();
        }
    }
}
