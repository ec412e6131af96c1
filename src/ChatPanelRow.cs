/*
 * Draws one chat line and manages its own lifetime. SetData picks a ChatPanelMessageProfile by
 * message type, fills the name label and the combined name-and-message text, resets the timer and
 * state to Visible and can slide the row in. Update then moves Visible to FadingOut after
 * rowDuration_visible and lowers the alpha over rowDuration_fadingOut, after which ReturnToPool
 * hands the row back to ChatPanel's lists and deactivates it. Each text is written to a hidden and
 * a visible Text with the same string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class ChatPanelRow : TallowBehaviour
    {
        #region Fields

        [Header("ChatPanel Row")]
        public Text text_nameAndMessage_hidden;
        public Text text_nameAndMessage_visible;
        public Text text_name_hidden;
        public Text text_name_visible;
        public Text text_extraLoot;
        public Image nameBackgroundImage;
        public SkewEffect skewEffect;
        public GameObject nameContainer;
        public RectTransform nameRectTransform;
        public CanvasGroup canvasGroup;
        public AnchoredPositionLerper positionLerper;

        /// <summary>
        /// Drives both phases; SetData and the switch to FadingOut each restart it with a new
        /// duration.
        /// </summary>
        public Timer timer = new Timer();
        /// <summary>
        /// Update acts only on the Visible and FadingOut states.
        /// </summary>
        [Header("Assigned @ Runtime")]
        public ChatPanelRowState state;

        #endregion
        #region Private

        string GetPlayerName(PlayerStruct playerStruct, ChatPanelMessageStruct messageStruct)
        {
            // Prefers the live PlayerStruct, then the name cached when the message struct was
            // built, then a fixed placeholder.
            string name = (playerStruct == null) ? messageStruct.cachedPlayerName : playerStruct.Name;
            if (!Has.Length(name)) return "<UnknownPlayer>";
            return name;
        }
        Color GetPlayerBackgroundColor(PlayerStruct playerStruct)
        {
            // A sender's background comes from the couch co-op profile of its colour ID; without a
            // sender the chat panel's fallback colour is used.
            if (playerStruct == null) return game.chatPanel.nullNameBackgroundColor;
            return db2.GetCouchCoopPlayerProfile(playerStruct.playerColorID).creatureLabelBackgroundColor;
        }

        #endregion
        #region Public Methods

        public void SetData(ChatPanelMessageStruct messageStruct, PlayerStruct playerStruct, bool animate)
        {
            // First, cache the message type.
            ChatPanelMessageType type = messageStruct.type;
            // Every type passed here needs a profile in the database; its colours are applied
            // before any text is set.
            ChatPanelMessageProfile profile = db.GetChatPanelMessageProfile(type);
            text_nameAndMessage_visible.color = profile.messageColor;
            var builder = new System.Text.StringBuilder();

            // Set whether or not a name should be visible, and the name text.
            if (profile.useName)
            {
                // For PlayerMessage this colour is overwritten below by the sender's colour.
                if (profile.useProfileNameBackgroundColor)
                    nameBackgroundImage.color = profile.nameBackgroundColor;
                text_name_visible.color = profile.nameColor;

                string nameString;
                // Only these types get a name; any other type, PlayerCustomEmote included, gets an
                // empty name label when its profile uses names.
                switch (type)
                {
                    case ChatPanelMessageType.PlayerMessage:
                        {
                            nameString = GetPlayerName(playerStruct, messageStruct);
                            nameBackgroundImage.color = GetPlayerBackgroundColor(playerStruct);
                        }
                        break;
                    case ChatPanelMessageType.ServerMessage:
                        nameString = GetString("COMMON_Server");
                        break;
                    case ChatPanelMessageType.LevelUp:
                        nameString = GetString("COMMON_LevelUp");
                        break;
                    case ChatPanelMessageType.System:
                        nameString = GetString("COMMON_System");
                        break;
                    case ChatPanelMessageType.Controller:
                        nameString = GetString("Controller_Controller");
                        break;
                    default:
                        nameString = "";
                        break;
                }
                Vector2 nameAnchorPosition, nameSizeDelta;
                // A skewed name is shifted half a unit left and made one unit wider; an unskewed
                // name resets both to zero, since a pooled row may keep the values of its last
                // message.
                if (profile.skewName)
                {
                    skewEffect.EnableBehaviourIfNeeded();
                    nameAnchorPosition = new Vector2(-0.5f, 0);
                    nameSizeDelta = new Vector2(1, 0);
                }
                else
                {
                    skewEffect.DisableBehaviourIfNeeded();
                    nameAnchorPosition = Vector2.zero;
                    nameSizeDelta = Vector2.zero;
                }
                nameRectTransform.anchoredPosition = nameAnchorPosition;
                nameRectTransform.sizeDelta = nameSizeDelta;
                // Both name Texts get the same string, and the name also starts the combined text
                // with three spaces after it, giving "Name   message".
                text_name_hidden.text = nameString;
                text_name_visible.text = nameString;

                // Begin the builder string.
                builder.Add(nameString).Add("   ");

                nameContainer.SetActiveIfNeeded();
            }
            else nameContainer.SetInactiveIfNeeded();

            // Add the message to the builder.
            if (type == ChatPanelMessageType.PlayerCustomEmote)
            {
                // Emotes always start with the sender's name and one space, whether or not the
                // profile shows a name label, giving "Name waves".
                string nameString = GetPlayerName(playerStruct, messageStruct);
                builder.Add(nameString).Add(" ").Add(messageStruct.message);
            }
            else
                builder.Add(messageStruct.message);

            // Set whether or not rich text should be supported.
            bool allowRichText = profile.allowRichText;
            // Set on every call because a pooled row keeps the previous message's setting.
            text_nameAndMessage_hidden.supportRichText = allowRichText;
            text_nameAndMessage_visible.supportRichText = allowRichText;

            // Set the message string to both hidden and visible text boxes.
            string builderString = builder.ToString();
            text_nameAndMessage_hidden.text = builderString;
            text_nameAndMessage_visible.text = builderString;

            // Handle alpha appearance/fading stuff.
            state = ChatPanelRowState.Visible;
            // Back to full opacity and a fresh visible period, since a reused row may have faded
            // out.
            canvasGroup.alpha = 1;
            timer.SetNewDuration(game.chatPanel.rowDuration_visible);

            // Set loot string if needed.
            if (Has.Length(messageStruct.extraLootString))
            {
                // The extra text shows only when it is non-empty; otherwise a reused row hides it.
                text_extraLoot.text = messageStruct.extraLootString;
                text_extraLoot.color = messageStruct.extraLootColor;
                text_extraLoot.SetActiveIfNeeded();
            }
            else text_extraLoot.SetInactiveIfNeeded();

            // Handle animation.
            if (animate)
                positionLerper.BeginLerping(0.2f);
        }
        void Update()
        {
            switch (state)
            {
                case ChatPanelRowState.Visible:
                    {
                        if (timer.IsDone)
                        {
                            state = ChatPanelRowState.FadingOut;
                            timer.SetNewDuration(game.chatPanel.rowDuration_fadingOut);
                        }
                    }
                    break;
                case ChatPanelRowState.FadingOut:
                    {
                        // Alpha goes from 1 to 0 along the timer's smoothed progress.
                        canvasGroup.alpha = Mathf.Lerp(1, 0, timer.PercentageDoneSmoothStep);
                        // At the end the row returns itself, which deactivates it so Update stops
                        // running.
                        if (timer.IsDone)
                            ReturnToPool();
                    }
                    break;
            }
        }
        /// <summary>
        /// Moves the row from ChatPanel.currentRows to availableRows; ChatPanel's
        /// ReturnAllVisibleRows loop depends on this removal.
        /// </summary>
        public void ReturnToPool()
        {
            ChatPanel chatPanel = game.chatPanel;
            chatPanel.currentRows.Remove(this);
            chatPanel.availableRows.Add(this);
            this.SetInactiveIfNeeded();
        }

        #endregion
    }
}
