/*
 * Holds inspector settings for how one message type is drawn: whether and how its name label
 * shows, its colours, and whether rich text is allowed.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class ChatPanelMessageProfile : TallowBehaviour
    {
        #region Fields

        [Header("Chat Panel Message Profile")]
        public ChatPanelMessageType type;
        public bool useName;
        public Color nameColor;
        public bool useProfileNameBackgroundColor;
        public Color nameBackgroundColor;
        public bool skewName;
        public Color messageColor;
        public bool allowRichText;

        #endregion
    }
}
