/*
 * Captures a summary of a saved game for feedback reports. The constructor parses the uncompressed
 * save bytes into a GameStruct, copies out identifiers, counters and timestamps, turns blessings,
 * world events and current room modifiers into plain lists, and keeps the raw bytes as Base64.
 * JsonString then serializes the whole struct as compressed JSON. Every field starts as -1 or
 * null, so null input, an unset GameStruct or an exception still leaves a struct that can be
 * serialized.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// A value of -1 in an int field or null in a reference field means that value was not read
    /// from the save.
    /// </summary>
    public struct GameClientFeedback_SavedGameInfo
    {
        public int savefileID;
        /// <summary>
        /// Version of the running client, taken from App.Global when the struct is built rather
        /// than read from the save bytes.
        /// </summary>
        public string gameClientVersion;

        public int gameStructVersion;
        public int gameModeID;
        public int difficultyModeID;

        public int gameSetupMode;

        public int timestamp_created;
        public int timestamp_lastSaved;

        public int totalPlayers;

        public int highestRoomNumberReached;
        public int currentRoomNumber;
        public int numberOfTimesEnemiesHaveLeveledUp;
        
        public List<int> blessingsReceived;
        public List<string> worldEvents;
        public List<int> currentRoomModifiers;

        public string gameStruct_base64;

        // ReSharper disable AssignmentIsFullyDiscarded

        public GameClientFeedback_SavedGameInfo(byte[] bytes)
        {
            // Each field gets a sentinel first, so every early exit below (null bytes, unset
            // struct, exception) still leaves a fully assigned struct.
            savefileID = -1;
            gameClientVersion = null;
            gameStructVersion = -1;
            gameModeID = -1;
            difficultyModeID = -1;
            gameSetupMode = -1;
            timestamp_created = -1;
            timestamp_lastSaved = -1;
            totalPlayers = -1;
            highestRoomNumberReached = -1;
            currentRoomNumber = -1;
            numberOfTimesEnemiesHaveLeveledUp = -1;
            blessingsReceived = null;
            worldEvents = null;
            currentRoomModifiers = null;
            gameStruct_base64 = null;

            // Null input returns with all sentinels in place and logs nothing.
            if (bytes == null) return;

            try
            {
                // Parsing happens inside the try, so a malformed byte array ends in the catch
                // instead of reaching the caller.
                var tempGameStruct = GameStruct.NewFromUncompressedBytes(bytes);
                if (tempGameStruct.hasBeenSet)
                {
                    savefileID = tempGameStruct.savefileID;
                    gameClientVersion = App.Global.version.GetString_XXX(true);
                    gameStructVersion = tempGameStruct.gameStructVersion;
                    // IDs are cast to ushort or byte and then widened to int, so the numeric value
                    // of each ID is what gets stored.
                    gameModeID = (ushort)tempGameStruct.gameMode.id;
                    difficultyModeID = (byte)tempGameStruct.difficultyMode.id;
                    gameSetupMode = (byte)tempGameStruct.gameSetupMode;
                    timestamp_created = tempGameStruct.timestamp_created;
                    timestamp_lastSaved = tempGameStruct.timestamp_lastSaved;
                    totalPlayers = tempGameStruct.TotalPlayers;
                    
                    highestRoomNumberReached = tempGameStruct.HighestRoomNumberReached;

                    // The current room struct is read once here and reused below for both the room
                    // number and the room modifier list.
                    var tempCurrentDungeonRoomStruct = tempGameStruct.CurrentDungeonRoomStruct;
                    currentRoomNumber = tempCurrentDungeonRoomStruct.RoomNumber;
                    numberOfTimesEnemiesHaveLeveledUp = tempGameStruct.numberOfTimesEnemiesHaveLeveledUp;

                    blessingsReceived = new List<int>();

                    foreach (var tempBlessing in tempGameStruct.acquiredBlessings)
                    {
                        blessingsReceived.Add((ushort)tempBlessing.ID);
                    }
                    
                    // One builder is cleared and reused for every world event entry.
                    var tempStringBuilder = new StringBuilder();
                    
                    worldEvents = new List<string>();

                    foreach (var tempWorldEvent in tempGameStruct.WorldEvents_ReadOnly)
                    {
                        var tempWorldEventStruct = tempWorldEvent.Value;

                        int tempWorldEventID = (ushort)tempWorldEventStruct.id;
                        
                        // Each world event becomes a comma-separated string of ID, happened flag
                        // and amount. For example, ID 5 that has happened with amount 3 gives
                        // 5,1,3.
                        tempStringBuilder.Clear()
                            .Add(tempWorldEventID.ToString())
                            .Add(",")
                            .Add(tempWorldEventStruct.hasHappened ? "1" : "0")
                            .Add(",")
                            .Add(tempWorldEventStruct.amount.ToString())
                            ;
                        
                        worldEvents.Add(tempStringBuilder.ToString());
                    }
                    
                    currentRoomModifiers = new List<int>();

                    foreach (var tempRoomModifier in tempCurrentDungeonRoomStruct.RoomModifiers_ReadOnly)
                    {
                        currentRoomModifiers.Add((ushort)tempRoomModifier.ID);
                    }

                    // The Base64 copy is assigned last, so it is set only when every step above
                    // has succeeded.
                    gameStruct_base64 = Convert.ToBase64String(bytes);
                }
                else
                {
                    Debug.LogWarning("GameClientFeedback_SavedGameInfo: WARNING: Failed to create gameStruct from bytes. gameStruct.hasBeenSet is false.");
                }
            }
            catch (Exception ex)
            {
                // Fields assigned before the exception keep their values, so a failure part-way
                // through leaves a mix of read values and sentinels.
                Debug.LogWarning("GameClientFeedback_SavedGameInfo: WARNING: Failed to create gameStruct from bytes. Reason: " + ex);
            }
        }
        
        // ReSharper restore AssignmentIsFullyDiscarded

        public string JsonString => FullSerializer.Serialize(
            typeof(GameClientFeedback_SavedGameInfo),
            this,
            JsonStyle.Compressed
        );
    }
}
