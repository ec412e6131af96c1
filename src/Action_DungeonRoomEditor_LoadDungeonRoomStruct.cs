/*
 * Wraps one DungeonRoomStruct as a menu entry. Confirming it loads that room into the dungeon room
 * editor and then slides the canvas menu down.
 */
using System;
using System.Text;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_LoadDungeonRoomStruct : Action
    {
        public Action_DungeonRoomEditor_LoadDungeonRoomStruct(DungeonRoomStruct newStruct)
        {
            dungeonRoomStruct = newStruct;
        }

        public override string Title
        {
            get
            {
                return "foo";
            }
        }
        public override string Description
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // The description is the localised room-name label, a gap of blank lines, and then
                // the room's pathname.
                builder.Add(GetString("DungeonRoomEditor_RoomName")).Add(":\n\n");
                builder.AddDoubleNewLine();
                builder.Add(dungeonRoomStruct.pathname);
                return builder.ToString();
            }
        }

        public override void ExecuteAction()
        {
            // The room is loaded first, and only then is the menu slid down with true.
            dungeonRoomEditor.LoadDungeonRoomStruct(dungeonRoomStruct);
            canvasMenu.SlideDown(true);
        }
    }
}
