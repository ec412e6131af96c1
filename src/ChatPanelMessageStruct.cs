/*
 * Carries one chat line between peers and into ChatPanelRow. The writer and the reader keep the
 * same field order: a type byte, the sender NetID only for player types, the message, then loot
 * text and colour only for ItemPurchasedOrSold. cachedPlayerName is never sent; each constructor
 * looks it up in the local NetID database, so a row can still show a name when its own later
 * lookup fails.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public struct ChatPanelMessageStruct : INetworkMessageStruct
    {
        #region Fields

        public ChatPanelMessageType type;
        public NetID fromPlayerNetID;
        public string message;
        public string extraLootString;
        public Color extraLootColor;
        public string cachedPlayerName;

        #endregion
        #region Private

        /// <summary>
        /// Both strings are written and read with the chat input's maxLength, so sender and
        /// receiver must share that setting.
        /// </summary>
        static int MessageMaxLength { get { return Game.Global.chatPanel.customString.maxLength; } }

        #endregion
        #region Constructors

        public ChatPanelMessageStruct(ChatPanelMessageType newType, NetID newFromPlayerNetID, string newMessage)
        {
            type = newType;
            fromPlayerNetID = newFromPlayerNetID;
            message = newMessage;
            extraLootString = null;
            extraLootColor = Color.white;
            // A sender with no local PlayerStruct gets a null cached name.
            PlayerStruct playerStruct = Game.Global.currentGameStruct.netIDDatabase.GetPlayerStruct(fromPlayerNetID);
            cachedPlayerName = (playerStruct == null) ? null : playerStruct.Name;
        }
        public ChatPanelMessageStruct(ChatPanelMessageType newType, NetID newFromPlayerNetID, string newMessage, string newLootString, Color newLootColor)
        {
            type = newType;
            fromPlayerNetID = newFromPlayerNetID;
            message = newMessage;
            extraLootString = newLootString;
            extraLootColor = newLootColor;
            PlayerStruct playerStruct = Game.Global.currentGameStruct.netIDDatabase.GetPlayerStruct(fromPlayerNetID);
            cachedPlayerName = (playerStruct == null) ? null : playerStruct.Name;
        }
        public ChatPanelMessageStruct(NetDataReader reader)
        {
            // Must read in exactly the order AddBytesToWriter writes; non-player types carry no
            // NetID on the wire and get NetID.zero.
            type = (ChatPanelMessageType)reader.GetByte();
            fromPlayerNetID = (
                type == ChatPanelMessageType.PlayerMessage
                || type == ChatPanelMessageType.PlayerCustomEmote
            )
            ? new NetID(reader)
            : NetID.zero;
            message = reader.GetString(MessageMaxLength);
            // Loot fields are on the wire only for ItemPurchasedOrSold; other types get null and
            // white, as in the first constructor.
            if (type == ChatPanelMessageType.ItemPurchasedOrSold)
            {
                extraLootString = reader.GetString(MessageMaxLength);
                extraLootColor = ColorHelper.NewColorFromReader(reader);
            }
            else
            {
                extraLootString = null;
                extraLootColor = Color.white;
            }
            PlayerStruct playerStruct = Game.Global.currentGameStruct.netIDDatabase.GetPlayerStruct(fromPlayerNetID);
            cachedPlayerName = (playerStruct == null) ? null : playerStruct.Name;
        }

        #endregion
        #region Public

        public void AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put((byte)type);
            if (type == ChatPanelMessageType.PlayerMessage
            || type == ChatPanelMessageType.PlayerCustomEmote)
                fromPlayerNetID.AddBytesToWriter(writer);
            // Loot fields of any other type are not written and arrive as null and white.
            writer.Put(message, MessageMaxLength);
            if (type == ChatPanelMessageType.ItemPurchasedOrSold)
            {
                writer.Put(extraLootString, MessageMaxLength);
                extraLootColor.AddBytesToWriter(writer);
            }
        }

        #endregion
    }
}
