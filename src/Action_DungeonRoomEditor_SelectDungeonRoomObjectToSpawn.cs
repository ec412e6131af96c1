/*
 * Menu entry for one placeable dungeon room object: it shows the prefab's name and, when chosen,
 * puts the editor into spawn-object mode with that prefab.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_SelectDungeonRoomObjectToSpawn : Action
    {
        /// <summary>
        /// Title reads this prefab's Name, so the entry needs a prefab before it is drawn.
        /// </summary>
        public DungeonRoomObject dungeonRoomObjectPrefab;
        public Action_DungeonRoomEditor_SelectDungeonRoomObjectToSpawn(DungeonRoomObject newPrefab)
        {
            dungeonRoomObjectPrefab = newPrefab;
        }
        public override string Title
        {
            get
            {
                return dungeonRoomObjectPrefab.Name;
            }
        }

        public override void ExecuteAction()
        {
            dungeonRoomEditor.SetModeSpawnObject(dungeonRoomObjectPrefab);
        }
    }
}
