using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// One spawn item for each dungeon room object, in database order.
    /// </summary>
    public class Category_DungeonEditor_SpawnObject : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.DungeonEditor_SpawnObject; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.

        public override string Name { get { return GetString("DungeonRoomEditor_SpawnObject"); } }
        #endregion

        #region Virtual methods requiring override
        public override void OnAwake()
        {
            foreach (var @object in db.dungeonRoomObjects)
            {
                this.CreateCategoryItem("dungeon room object", new Action_DungeonRoomEditor_SelectDungeonRoomObjectToSpawn(@object));
            }
        }
        #endregion
    }
}
