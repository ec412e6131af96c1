/*
 * Runs the in-game chat by keeping the last few message structs, drawing each as a pooled
 * ChatPanelRow and handling the typing prompt. Incoming messages go through CreateRow, which
 * filters by type, stores the struct and calls ShowMessage to take a row from availableRows or
 * instantiate a new one. ProcessInput acts only while the prompt shows and handles Escape,
 * arrow-key history recall and Return, which strips an emote prefix and sends the text to other
 * peers. Rows hand themselves back through ChatPanelRow.ReturnToPool, which edits currentRows and
 * availableRows directly, so both lists are shared with the row class.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class ChatPanel : TallowBehaviour
    {
        #region Fields

        [Header("Chat Panel")]
        public CustomString customString;
        public InputPrompt inputPrompt;
        public ChatPanelRow rowPrefab;
        public Transform rowContainer;
        /// <summary>
        /// Seconds a row stays fully opaque, and on the next line the seconds its fade lasts;
        /// ChatPanelRow reads both when it restarts its timer.
        /// </summary>
        public float rowDuration_visible;
        public float rowDuration_fadingOut;
        /// <summary>
        /// Caps both the stored messageStructs and the rows on screen; as a byte it allows at most
        /// 255.
        /// </summary>
        public byte maxVisibleMessages;
        /// <summary>
        /// Name background a row uses when its message has no PlayerStruct.
        /// </summary>
        public Color nullNameBackgroundColor;

        [Header("[Y] Chat")]
        public Text text_keyCode_chat;

        #endregion
        #region Protected Methods

        [Header("Assigned @ Runtime")]
        public List<ChatPanelRow> currentRows = new List<ChatPanelRow>();
        /// <summary>
        /// Inactive rows ready for reuse; ShowMessage takes from the end of this list.
        /// </summary>
        public List<ChatPanelRow> availableRows = new List<ChatPanelRow>();
        /// <summary>
        /// Kept so OnUserPressedToOpenChatPanel can redraw these messages after their rows have
        /// faded out.
        /// </summary>
        public List<ChatPanelMessageStruct> messageStructs = new List<ChatPanelMessageStruct>();
        /// <summary>
        /// Sent texts recalled with the arrow keys, oldest at index 0.
        /// </summary>
        private List<string> messageHistory = new List<string>();
        /// <summary>
        /// Index of the history entry shown in the prompt; reset to 0 each time the prompt opens.
        /// </summary>
        private int messageHistoryIndex;
        private const byte maxMessageHistory = 50;
        private void AddMessageToInputPromptHistory(string message)
        {
            // Duplicates are kept; with 50 entries stored, a 51st removes index 0.
            messageHistory.Add(message);
            if (messageHistory.Count > maxMessageHistory)
                messageHistory.RemoveAt(0);
        }

        #endregion
        #region Public Methods

        public void OnAppStarted()
        {
            SetActiveIfNeeded();
            // The prefab and the prompt start hidden, then HardReset clears the rows and the key
            // hint.
            rowPrefab.SetInactiveIfNeeded();
            inputPrompt.SetInactiveIfNeeded();
            HardReset();
        }

        private const byte NumberOfTimesChattedCap = 3;
        [Header("Assigned @ Runtime")]
        private byte numberOfTimesChatted = 0;
        /// <summary>
        /// Clears the chat counter so the key hint can show again, returns every row to the pool
        /// and hides the hint; messageStructs and the history are left as they are.
        /// </summary>
        public void HardReset()
        {
            numberOfTimesChatted = 0;
            ReturnAllVisibleRows();
            HideKeyCodeChatText();
        }
        public void HideKeyCodeChatText() => text_keyCode_chat.SetInactiveIfNeeded();
        public void ShowKeyCodeChatTextIfNeeded()
        {
            // The hint shows only while online, only until the local player has chatted
            // NumberOfTimesChattedCap times, and never during a cutscene.
            if (!device.IsOnline) return;
            if (numberOfTimesChatted >= NumberOfTimesChattedCap) return;
            if (db.gameState_showingCutscene.IsOnStack) return;
            // The hint shows the key binding of the first entry in the game's internal human
            // player list.
            SetKeyCodeChatString(game._humanPlayers_internal[0]);
            text_keyCode_chat.SetActiveIfNeeded();
        }
        void SetKeyCodeChatString(Player player)
        {
            KeyCodeCombo combo = player.chatPanel_open.MainKeyCodeCombo;
            bool includeColonAfterName = true;
            // Puts the key name, asked for with a colon after it, in keyboard brackets, then a
            // space and the localised chat word.
            string s = New.StringBuilder(CanvasMenu.WrapStringWithKeyboardBrackets(combo.GetLocalisedName(includeColonAfterName))).Add(" ").Add(GetString("Chat_Chat")).ToString();
            text_keyCode_chat.text = s;
        }
        public void CreateSystemMessage(string newMessage)
        {
            // System messages carry NetID.zero as their sender.
            var messageStruct = new ChatPanelMessageStruct(ChatPanelMessageType.System, NetID.zero, newMessage);
            CreateRow(messageStruct);
        }
        public void CreateSystemMessage(PlayerStruct playerStruct, Reward reward)
        {
            // Nothing is posted if either argument is null.
            if (playerStruct == null || reward == null) return;
            // The single space is added before Replace runs, so the player name is substituted
            // across the whole template and the reward text lands after that space.
            string message = New.StringBuilder(GetString("Reward_PlayerGained")).Add(game.CurrentLanguage.singleSpace).Replace("[player]", playerStruct.Name).Add(reward.RewardString).ToString();
            CreateSystemMessage(message);
        }
        public void CreateRow(ChatPanelMessageStruct messageStruct)
        {
            // Only PlayerMessage and PlayerCustomEmote need a sender; such a message is dropped
            // with a warning if its NetID has no PlayerStruct.
            bool hasPlayerStruct;
            ChatPanelMessageType type = messageStruct.type;
            if (
                type == ChatPanelMessageType.PlayerMessage
                || type == ChatPanelMessageType.PlayerCustomEmote
            )
            {
                PlayerStruct playerStruct = game.currentGameStruct.netIDDatabase.GetPlayerStruct(messageStruct.fromPlayerNetID);
                if (playerStruct == null)
                {
                    Debug.LogWarning("WARNING: No playerStruct found with netID " + messageStruct.fromPlayerNetID);
                    return;
                }
                hasPlayerStruct = true;
            }
            else
            {
                hasPlayerStruct = false;
            }

            // Any type not listed here, and not a player type with a sender, is rejected with a
            // warning and gets no row.
            if (
                hasPlayerStruct
                || type == ChatPanelMessageType.ServerMessage
                || type == ChatPanelMessageType.LevelUp
                || type == ChatPanelMessageType.System
                || type == ChatPanelMessageType.Controller
                || type == ChatPanelMessageType.System_Minimal
                || type == ChatPanelMessageType.SimpleItemAcquired
                || type == ChatPanelMessageType.RewardAcquired
                || type == ChatPanelMessageType.ItemPurchasedOrSold
            )
            {
                messageStructs.Add(messageStruct);
                // A loop rather than a single removal, so the list is trimmed to the cap even if
                // it is over by more than one; with a cap of 5, a sixth message removes the first.
                while (messageStructs.Count > maxVisibleMessages)
                    messageStructs.RemoveAt(0);
                ShowMessage(messageStruct, animate: true);
            }
            else Debug.LogWarning("WARNING: Failed to create ChatPanel Row; Player " + messageStruct.fromPlayerNetID + " not found.");
        }
        /// <summary>
        /// animate is true for new messages and false when OnUserPressedToOpenChatPanel redraws
        /// stored ones.
        /// </summary>
        void ShowMessage(ChatPanelMessageStruct messageStruct, bool animate)
        {
            // Instantiate or re-use from pool.
            ChatPanelRow row;
            int nAvailableRows = availableRows.Count;
            if (nAvailableRows > 0)
            {
                int lastIndex = nAvailableRows - 1;
                row = availableRows[lastIndex];
                availableRows.RemoveAt(lastIndex);
                // Moves the reused row to the end of the container so it comes after the rows
                // already shown.
                row.transform.SetAsLastSibling();
            }
            else row = Instantiate(rowPrefab, rowContainer);
            // Adding the row first lets the count check below include it.
            currentRows.Add(row);

            // Set data.
            PlayerStruct playerStruct = game.currentGameStruct.netIDDatabase.GetPlayerStruct(messageStruct.fromPlayerNetID);
            // playerStruct may be null for non-player messages; the row then falls back to the
            // cached name and to nullNameBackgroundColor.
            row.SetData(messageStruct, playerStruct, animate);
            row.SetActiveIfNeeded();

            // If we now have too many rows, return the oldest rows to the pool.
            if (currentRows.Count > maxVisibleMessages)
                currentRows[0].ReturnToPool();
        }
        /// <summary>
        /// Hides the hint, empties and opens the prompt, then redraws every stored message at full
        /// opacity without animation, so messages that had faded out show again while typing.
        /// </summary>
        public void OnUserPressedToOpenChatPanel()
        {
            HideKeyCodeChatText();

            // With the index at 0, the first Up press wraps to the newest history entry.
            messageHistoryIndex = 0;
            inputPrompt.ApplyNewText("");
            inputPrompt.ShowPromptForCustomString(customString, customString.languageString_header);
            // Rows are cleared before the redraw so that no stored message appears twice.
            ReturnAllVisibleRows();

            // Show all stored messages again, without animation.
            foreach (ChatPanelMessageStruct messageStruct in messageStructs)
                ShowMessage(messageStruct, animate: false);

            SetActiveIfNeeded();
        }
        void ReturnAllVisibleRows()
        {
            // Relies on ReturnToPool removing the row from currentRows; without that removal the
            // loop would not end.
            while (currentRows.Count > 0)
                currentRows[currentRows.Count - 1].ReturnToPool();
        }
        public void ProcessInput()
        {
            // Input is ignored while the prompt is hidden.
            if (!inputPrompt.IsShowing) return;
            if (KeyCode.Escape.IsDown())
            {
                // Escape closes the prompt without sending and brings back the key hint if its
                // conditions hold.
                inputPrompt.FadeOutInputPrompt();
                ShowKeyCodeChatTextIfNeeded();
                return;
            }
            if (KeyCode.UpArrow.IsDown())
            {
                // With an empty history an arrow press does nothing this frame, and the
                // realtime-input amend in the last branch is skipped too.
                if (messageHistory.Count > 0)
                {
                    // With three entries, index 0 goes to -1 and wraps to 2, the newest; another
                    // Up press gives 1.
                    messageHistoryIndex--;
                    if (messageHistoryIndex < 0)
                        messageHistoryIndex = messageHistory.Count - 1;
                    inputPrompt.ApplyNewText(messageHistory[messageHistoryIndex]);
                    return;
                }
            }
            else if (KeyCode.DownArrow.IsDown())
            {
                if (messageHistory.Count > 0)
                {
                    // Down wraps past the last entry back to 0; from the reset index 0 the first
                    // Down press shows entry 1.
                    messageHistoryIndex++;
                    if (messageHistoryIndex > messageHistory.Count - 1)
                        messageHistoryIndex = 0;
                    inputPrompt.ApplyNewText(messageHistory[messageHistoryIndex]);
                    return;
                }
            }
            else if (KeyCode.Return.IsDown())
            {
                // Copies the typed text into customString first, so StringToDisplay holds this
                // message.
                inputPrompt.ApplyInputToCustomString();
                string message = customString.StringToDisplay;
                if (Has.Length(message))
                {
                    // The raw text, prefix included, goes into history, so recalling it sends the
                    // same emote again.
                    AddMessageToInputPromptHistory(message);

                    // Determine whether or not this is a special emote type.
                    ChatPanelMessageType sendType;
                    // The lowered copy is used only for the prefix test, so the sent text keeps
                    // its case; "/Me waves " is sent as "waves" with type PlayerCustomEmote.
                    string lower = message.ToLower();
                    if (String.StartsWith(lower, "/me "))
                    {
                        sendType = ChatPanelMessageType.PlayerCustomEmote;
                        // Drops the four characters of "/me " and trims; a bare "/me " leaves
                        // nothing and is not sent.
                        message = message.Substring(4).Trim();
                    }
                    else if (String.StartsWith(lower, "/e "))
                    {
                        sendType = ChatPanelMessageType.PlayerCustomEmote;
                        message = message.Substring(3).Trim();
                    }
                    else sendType = ChatPanelMessageType.PlayerMessage;

                    // If this is still a message...
                    if (Has.Length(message))
                    {
                        // Send it to others.
                        NetID netID = game.activeHumanPlayers[0].playerStruct.netID;
                        // The sender is the NetID of the first active human player.
                        var sendMessageStruct = new ChatPanelMessageStruct(sendType, netID, message);
                        network.message_createChatMessage.SendToOthers(sendMessageStruct);

                        // Increment this for hints.
                        if (numberOfTimesChatted < NumberOfTimesChattedCap)
                            numberOfTimesChatted++;
                    }
                }
                // Whichever branch ran above, Return clears and closes the prompt.
                inputPrompt.Clear();
                inputPrompt.FadeOutInputPrompt();
                ShowKeyCodeChatTextIfNeeded();
            }
            else
            {
                // Include any text that was input in this frame.
                inputPrompt.AmendRealtimeInputWithInputThisFrame();
            }
        }

        #endregion
    }
}
