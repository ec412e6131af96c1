/*
 * Keeps one board's high scores ranked by most rooms cleared, with fewer seconds played breaking
 * ties, and never keeps more than ten entries. InsertScore finds the first row the new score
 * beats, inserts it there and reports that row, then CleanupOldScores trims the list back to ten.
 * For saving and sending, the board is written as tagged sections: a board-ID section, a scores
 * section that is written only when scores exist and starts with a one-byte count, and a closing
 * 255 byte. The reading constructor loops over these tags until it reads 255 or runs out of bytes.
 */
using UnityEngine;
using System.Collections.Generic;
using LiteNetLib.Utils;
using System.Text;
using System;

namespace Tallowmere2
{
    [Serializable]
    public class HighScoreBoard : TallowClass
    {
        const byte HeaderByte_BoardID = 1;
        const byte HeaderByte_Scores = 2;

        public HighScoreBoardID boardID;
        public List<HighScore> scores = new List<HighScore>();

        public HighScoreBoard(HighScoreBoardID newBoardID)
        {
            boardID = newBoardID;
        }

        /// <summary>
        /// A score ranks above an existing one only if it strictly beats it. With equal rooms and
        /// equal seconds it lands after the existing score. Example: with rows of (12 rooms, 300 s)
        /// and (12, 280 s), a new (12, 290 s) goes in at index 1.
        /// </summary>
        public void InsertScore(HighScore newScore, out int rowIndex)
        {
            for (int i = 0; i < scores.Count; i++)
            {
                var existingScore = scores[i];

                // If the new score is better than the score we're looking at,
                // insert it here.
                if ((newScore.totalRoomsCleared > existingScore.totalRoomsCleared)
                    || (newScore.totalRoomsCleared == existingScore.totalRoomsCleared && newScore.totalSecondsPlayed < existingScore.totalSecondsPlayed))
                {
                    scores.Insert(i, newScore);
                    rowIndex = i;
                    CleanupOldScores();
                    return;
                }
            }

            // If we haven't inserted yet, this is the worst score in the list.
            // Insert it at the end.
            scores.Add(newScore);
            // When the board already holds ten scores and the new one beats none, rowIndex comes
            // back as 10, and CleanupOldScores then removes that row.
            rowIndex = scores.Count - 1;
            CleanupOldScores();
        }

        void CleanupOldScores()
        {
            var scoresCount = scores.Count;
            // Example: 11 scores leaves RemoveRange(10, 1), so only the worst row is dropped.
            // Lists of ten or fewer are left as they are.
            var idealTotalScores = 10;

            if (scoresCount > idealTotalScores)
            {
                scores.RemoveRange
                (
                    index: idealTotalScores,
                    count: scoresCount - idealTotalScores
                );
            }
        }

        public string Name
        {
            get
            {
                if (boardID.totalPlayers == 1)
                {
                    return GetString("HighScore_1Player");
                }
                else
                {
                    // The localized text holds a [number] placeholder, which is replaced with the
                    // player count, such as 3.
                    var name = New.StringBuilder(GetString("HighScore_XPlayers")).Replace("[number]", boardID.totalPlayers);
                    return name.ToString();
                }
            }
        }

        #region Loading and Saving
        public HighScoreBoard(NetDataReader reader)
        {
            var isReading = true;
            // A byte that matches no case is passed over, and the next byte is read as a tag.
            while (isReading && reader.AvailableBytes > 0)
            {
                var headerByte = reader.GetByte();
                switch (headerByte)
                {
                    case HeaderByte_BoardID:
                        boardID = new HighScoreBoardID(reader);
                        break;
                    case HeaderByte_Scores:
                        // The count is one byte, so this section can carry at most 255 scores. The
                        // ten-score cap keeps it well under that.
                        var count = reader.GetByte();
                        for (byte i = 0; i < count; i++)
                        {
                            var score = new HighScore(reader);
                            scores.Add(score);
                        }
                        break;
                    case 255:
                        isReading = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Writes the sections in the order the reading constructor expects. The closing 255 byte
        /// lets the reader stop before any bytes that follow.
        /// </summary>
        public void AddBytesToWriter(NetDataWriter writer)
        {
            // Write Board ID
            {
                writer.Put(HeaderByte_BoardID);
                boardID.AddBytesToWriter(writer);
            }

            // Write Scores
            var scoreCount = scores.Count;
            if (scoreCount > 0)
            {
                writer.Put(HeaderByte_Scores);
                writer.Put((byte)scoreCount);
                foreach (var score in scores)
                {
                    score.AddBytesToWriter(writer);
                }
            }

            writer.Put((byte)255);
        }
        #endregion
    }
}
