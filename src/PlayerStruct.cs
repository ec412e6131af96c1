/*
 * Holds one networked player's identity and session data and serializes it as tagged fields. Each
 * value is preceded by a header byte, and the record ends with 0xFF. AddBytesToWriter always
 * writes the net ID and writes other fields only when they differ from their empty values. The
 * NetDataReader constructor accepts tags in any order until 0xFF or the end of the data, leaving
 * missing fields unassigned. SetName keeps the creature's name label, the HUD and, optionally, the
 * chat log in step with the stored name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    [Serializable]
    public class PlayerStruct : NetworkedTallowClass, INetworkMessageStruct
    {
        /// <summary>
        /// These tag values are shared by the writer and the reader. Changing one makes records
        /// written with the old value unreadable. 0x00 and 0xFF have their own meaning in the
        /// reader.
        /// </summary>
        const byte HeaderByte_NetID = 1;
        const byte HeaderByte_Name = 2;
        const byte HeaderByte_CreatureNetID = 3;
        const byte HeaderByte_ConnectionStatus = 4;
        const byte HeaderByte_LastUsedPlayerInfo = 5;
        const byte HeaderByte_SteamAccountID = 6;
        const byte HeaderByte_PlayerColorID = 7;

        /// <summary>
        /// This is assigned only by the constructors and SetName. Other code reads it through Name.
        /// </summary>
        [SerializeField]
        private string name;

        public NetID creatureNetID;

        [Header ("Assigned @ Runtime")]

        public Player player;
        public ReadyState readyState;
        public ConnectionStatus connectionStatus;
        public LastUsedPlayerInfo lastUsedPlayerInfo;
        public ulong steamAccountID;
        public PlayerColorID playerColorID;

        [Header ("sessionID -- Unique ID only seen between RelayServer and the GameClient that controls this playerStruct")]

        public int sessionID;
        public HUD_MiniPlayerPanel miniPlayerPanel;

        public Timer timer_enteredCorridorTrigger = new Timer();

        public CreatureStruct CreatureStruct
        {
            get
            {
                // A ushort value of 0 means no creature, and the database lookup is skipped.
                if (creatureNetID.ushortValue > 0)
                {
                    return parentNetIDDatabase.GetCreatureStruct(creatureNetID);
                }
                else
                {
                    return null;
                }
            }
        }

        public bool IsHostForGame(GameStruct gameStruct)
        {
            return gameStruct.hostPlayerNetID == netID;
        }

        public string Name
        {
            get { return name; }
        }

        public void SetName(string newName, bool createSystemChatMessage)
        {
            // Setting the same name does nothing, so there is no label refresh and no chat
            // message.
            if (name == newName) { return; }

            string oldName = name;
            name = newName;

            // Each link from creature struct to creature, body and label is checked separately,
            // and the HUD refresh needs only the creature.
            CreatureStruct cs = this.CreatureStruct;
            if (cs != null)
            {
                Creature c = cs.creature;

                if (c)
                {
                    CreatureBody cb = c.body;
                    if (cb)
                    {
                        CreatureNameLabel cnl = cb.currentNameLabel;
                        if (cnl)
                        {
                            cnl.SetNameLabelText(name);
                        }
                    }

                    HUD hud = c.HUD;
                    if (hud)
                    {
                        hud.SetName(c);
                    }
                }
            }

            if (createSystemChatMessage)
            {
                // The language placeholders [x] and [y] become {0} and {1} for string.Format. For
                // example, "[x] is now [y]" with OldName and NewName gives "OldName is now
                // NewName".
                string chatMessage = GetString("Network_PlayerXChangedNameToY").Replace("[x]","{0}").Replace("[y]","{1}").ToString();
                chatMessage = string.Format(chatMessage, oldName, newName);
                // The message is posted locally as a system row with NetID.zero as the sender.
                var chatMessageStruct = new ChatPanelMessageStruct(ChatPanelMessageType.System, NetID.zero, chatMessage);
                game.chatPanel.CreateRow(chatMessageStruct);
            }
        }

        public PlayerStruct(NetID newNetID, string newName, LastUsedPlayerInfo newLastUsedPlayerInfo, ulong newSteamAccountID, Dictionary<NetID, PlayerStruct> existingOnlinePlayerStructs)
        {
            netID = newNetID;
            lastUsedPlayerInfo = newLastUsedPlayerInfo;

            // The name is taken in this order: the given name, then the last couch co-op name,
            // then the localized default with [x] set to 1.
            if (Has.Length(newName))
            {
                name = newName;
            }
            else if (Has.Length(lastUsedPlayerInfo.couchCoopPlayerName))
            {
                name = lastUsedPlayerInfo.couchCoopPlayerName;
            }
            else
            {
                name = GetString("COMMON_PlayerX").Replace("[x]", "1").ToString();
            }

            steamAccountID = newSteamAccountID;
        }

        static public int MaxNameLength
        {
            // The limit comes from the custom-name input field's maxLength and is used both when
            // reading and when writing names.
            get { return Game.Global.gameSetup.newCharacter_customName.maxLength; }
        }

        public PlayerStruct(NetDataReader reader)
        {
            // Reading stops at the 0xFF terminator or when no bytes remain.
            while (reader.AvailableBytes > 0)
            {
                byte headerByte = reader.GetByte();

                switch (headerByte)
                {
                    case HeaderByte_NetID:
                        netID = new NetID(reader);
                        break;
                    case HeaderByte_Name:
                        // MaxNameLength is passed as the reader's length limit.
                        name = reader.GetString(MaxNameLength);
                        break;
                    case HeaderByte_CreatureNetID:
                        creatureNetID = new NetID(reader);
                        break;
                    case HeaderByte_ConnectionStatus:
                        connectionStatus = (ConnectionStatus)reader.GetByte();
                        break;
                    case HeaderByte_LastUsedPlayerInfo:
                        lastUsedPlayerInfo = new LastUsedPlayerInfo(reader);
                        break;
                    case HeaderByte_SteamAccountID:
                        steamAccountID = reader.GetULong();
                        break;
                    case HeaderByte_PlayerColorID:
                        playerColorID = (PlayerColorID)reader.GetByte();
                        break;
                    // 0xFF returns at once, so any bytes after the terminator are left unread.
                    case 0xFF:
                        return;
                    // A zero byte is skipped and reading continues.
                    case 0x00:
                        break;
                    // An unknown tag is logged, and reading continues with the next byte.
                    default:
                        Debug.LogError("ERROR: No case for PlayerStruct HeaderByte " + headerByte);
                        break;
                }
            }
        }

        public void AddBytesToWriter(NetDataWriter writer)
        {
            // The net ID is always written first, so every record holds at least its tag, the ID
            // and the terminator.
            writer.Put(HeaderByte_NetID);
            netID.AddBytesToWriter(writer);

            // An empty or missing name writes no tag, so the reader leaves its name unassigned.
            if (Has.Length(name))
            {
                int maxLength = MaxNameLength;
                string safeName = (name.Length > maxLength) ? name.Substring(0, 16) : name;
                writer.Put(HeaderByte_Name);
                writer.Put(safeName, maxLength);
            }

            // This and the following optional fields are skipped at their empty values: creature
            // net ID 0, ConnectionStatus.Null, last-used info not worth writing, Steam ID 0 and
            // the Singleplayer_Blue colour.
            if (creatureNetID.ushortValue > 0)
            {
                writer.Put(HeaderByte_CreatureNetID);
                creatureNetID.AddBytesToWriter(writer);
            }

            if (connectionStatus != ConnectionStatus.Null)
            {
                writer.Put(HeaderByte_ConnectionStatus);
                writer.Put((byte)connectionStatus);
            }

            if (lastUsedPlayerInfo.IsWorthWriting)
            {
                writer.Put(HeaderByte_LastUsedPlayerInfo);
                lastUsedPlayerInfo.AddBytesToWriter(writer);
            }

            if (steamAccountID > 0)
            {
                writer.Put(HeaderByte_SteamAccountID);
                writer.Put(steamAccountID);
            }

            if (playerColorID != PlayerColorID.Singleplayer_Blue)
            {
                writer.Put(HeaderByte_PlayerColorID);
                writer.Put((byte)playerColorID);
            }

            // This terminator is what the reading constructor stops on.
            writer.Put((byte)0xFF);
        }
    }
}
