/*
 * Radio-button entry for one room skin. It shows as selected while the editor's current skin
 * equals this skin, and choosing it applies the skin through the editor. Its title and description
 * come from the skin's localised name and description strings.
 */
using System;
using System.Text;

namespace Tallowmere2
{
    [Serializable]
    public class Action_DungeonRoomEditor_SelectRoomSkin : Action
    {
        public DungeonRoomSkin dungeonRoomSkin;
        public Action_DungeonRoomEditor_SelectRoomSkin(DungeonRoomSkin newSkin)
        {
            dungeonRoomSkin = newSkin;
        }
        public override bool ShowRadioButton
        {
            get
            {
                return true;
            }
        }
        public override bool IsSelectedForRadioButton
        {
            get
            {
                // Recomputed on every read, so the radio mark follows whatever skin the editor
                // currently holds rather than a stored flag.
                return dungeonRoomEditor.skin == dungeonRoomSkin;
            }
        }

        public override string Title
        {
            get
            {
                return dungeonRoomSkin.languageString_name.LocalisedString;
            }
        }
        public override string Description
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // The skin name is repeated at the top in large yellow, followed by a blank gap
                // and then the skin's description text.
                builder.Add(CanvasMenu.WrapStringAsLargeAndYellow(dungeonRoomSkin.languageString_name.LocalisedString));
                builder.AddDoubleNewLine();
                builder.Add(dungeonRoomSkin.languageString_description.LocalisedString);
                return builder.ToString();
            }
        }

        public override void ExecuteAction()
        {
            dungeonRoomEditor.SetRoomSkin(dungeonRoomSkin);
        }
    }
}
