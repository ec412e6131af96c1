/*
 * Keeps a rolling chat history and the messages the local player has typed, each capped by
 * removing the oldest item. AddEntry redraws the whole history into a UI Text component. Player
 * messages are drawn as "name: message" and server messages in a colored tag.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// One line of chat history. Its messageType decides how UpdateVisibleText draws it.
    /// </summary>
    public struct ChatLogEntry
    {
        public string playerName;
        public string message;
        public ChatLogMessageType messageType;

        public ChatLogEntry(string newPlayerName, string newMessage, ChatLogMessageType newMessageType)
        {
            playerName = newPlayerName;
            message = newMessage;
            messageType = newMessageType;
        }
    }
    public class ChatLog : TallowBehaviour
    {
        [Header("Chat Log")]
        public List<ChatLogEntry> entries = new List<ChatLogEntry>();
        public List<string> messagesEntered = new List<string>();
        public Text entriesTextComponent;

        /// <summary>
        /// The removal runs after the add once the count reaches 50, so the list holds at most 49
        /// messages. For example, adding to 49 gives 50, and then the oldest is removed, leaving
        /// 49.
        /// </summary>
        public void RecordMessage(string message)
        {
            messagesEntered.Add(message);
            if(messagesEntered.Count >= 50) // remove first element once the list reaches its capacity
                messagesEntered.RemoveAt(0);
        }
        /// <summary>
        /// This uses the same cap as RecordMessage, at most 49 entries, and then redraws so the
        /// Text always matches the list.
        /// </summary>
        public void AddEntry(ChatLogEntry entry)
        {
            entries.Add(entry);
            if(entries.Count >= 50) // remove first element once the list reaches its capacity
                entries.RemoveAt(0);
            UpdateVisibleText();
        }
        /// <summary>
        /// The whole history is rebuilt on every call. Each line starts with a newline, so the text
        /// begins with one. Entries of any other message type add nothing.
        /// </summary>
        public void UpdateVisibleText()
        {
            // update entries text
            StringBuilder sb = new StringBuilder();
            foreach(ChatLogEntry entry in entries)
            {
                switch(entry.messageType)
                {
                    case ChatLogMessageType.MessageFromPlayer:
                        sb.Add("\n" + entry.playerName + ": " + entry.message);
                        break;
                    case ChatLogMessageType.MessageFromServer:
                        sb.Add("\n<color=#e3d000>" + entry.message + "</color>");
                        break;
                }
            }
            entriesTextComponent.text = sb.ToString();
        }
    }
}
