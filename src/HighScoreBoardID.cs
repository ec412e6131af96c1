/*
 * Names a high-score board by game mode and player count, and builds its localized title. It is
 * written as a ushort mode followed by a one-byte player count, and read back in that same order.
 */
using LiteNetLib.Utils;
using System.Text;
using System;

namespace Tallowmere2
{
    [Serializable]
    public struct HighScoreBoardID
    {
        public GameModeID gameModeID;
        public byte totalPlayers;

        public HighScoreBoardID(GameModeID newGameModeID, byte newTotalPlayers)
        {
            gameModeID = newGameModeID;
            totalPlayers = newTotalPlayers;
        }

        /// <summary>
        /// With prependHighScores set, the localized "High Scores" heading and a dash come before
        /// the player-count text. For more than one player, the [number] placeholder becomes the
        /// count.
        /// </summary>
        public string GetTitle(bool prependHighScores)
        {
            var db = Database.Global;
            var builder = new StringBuilder();

            if (prependHighScores)
            {
                builder
                    .Add(db._GetString("HighScore_HighScores"))
                    .Add(" – ");
            }

            if (totalPlayers == 1)
            {
                builder
                    .Add(db._GetString("HighScore_1Player"));
            }
            else
            {
                builder
                    .Add(db._GetString("HighScore_XPlayers"))
                    .Replace("[number]", totalPlayers);
            }

            return builder.ToString();
        }

        #region Loading and Saving
        /// <summary>
        /// The read order must match AddBytesToWriter: the two-byte mode first, then the
        /// player-count byte.
        /// </summary>
        public HighScoreBoardID(NetDataReader reader)
        {
            gameModeID = (GameModeID)reader.GetUShort();
            totalPlayers = reader.GetByte();
        }
        public void AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put((ushort)gameModeID);
            writer.Put(totalPlayers);
        }
        #endregion
    }
}
