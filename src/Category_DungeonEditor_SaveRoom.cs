using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// Save-room menu: edit the room name, then save.
    /// </summary>
    public class Category_DungeonEditor_SaveRoom : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.DungeonEditor_SaveRoom; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.

        public override string Name { get { return GetString("DungeonRoomEditor_SaveRoom"); } }
        #endregion

        #region Virtual methods requiring override
        public override void OnAwake()
        {
            var titleString = db.GetLanguageString("DungeonRoomEditor_RoomName");
            // The name editor item comes before the save item. Both items share the key "save
            // room".
            this.CreateCategoryItem("save room", new Action_PromptPlayerToEditCustomString(dungeonRoomEditor.customRoomName, titleString, db.GetLanguageString("DungeonRoomEditor_EditRoomName"), titleString));            
            this.CreateCategoryItem("save room", new Action_DungeonRoomEditor_SaveRoom_Phase1());
        }
        #endregion
    }
}
