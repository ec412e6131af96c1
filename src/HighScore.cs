/*
 * Records one finished run: game mode, player count, rooms cleared, death time, enemies slain,
 * seconds played and character level. It serializes the run with LiteNetLib, putting a header byte
 * before each field and an EOF byte of 255 at the end. BoardID groups scores by game mode and
 * player count. IsBestScore looks up the matching board on the account and checks whether this
 * score sits first in its list. The reading constructor loops over headers until EOF or the end of
 * the data, so fields may come in any order and any missing field keeps its default.
 */
using System.Collections.Generic;
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
   [System.Serializable]
   public class HighScore : TallowClass
   {
      #region Constants
      const byte HeaderByte_GameModeID = 1;
      const byte HeaderByte_TotalPlayers = 2;
      const byte HeaderByte_TotalRoomsCleared = 3;
      const byte HeaderByte_UnixTimestampDateDied = 4;
      const byte HeaderByte_TotalEnemiesSlain = 5;
      const byte HeaderByte_TotalSecondsPlayed = 6;
      const byte HeaderByte_CharacterLevel = 7;
      const byte EOF = 255;
      #endregion
      #region Construct
      /// <summary>
      /// The parameter types are already narrow, so a player count above 255 or a rooms-cleared
      /// count above 65535 cannot be stored.
      /// </summary>
      public HighScore(GameModeID newGameModeID, byte newTotalPlayers, ushort newTotalRoomsCleared, int newDateDied, uint newTotalEnemiesSlain, float newTotalSecondsPlayed, ushort newCharacterLevel)
      {
         this.gameModeID = newGameModeID;
         this.totalPlayers = newTotalPlayers;
         this.totalRoomsCleared = newTotalRoomsCleared;
         this.unixTimestamp_dateDied = newDateDied;
         this.totalEnemiesSlain = newTotalEnemiesSlain;
         this.totalSecondsPlayed = newTotalSecondsPlayed;
         this.characterLevel = newCharacterLevel;
      }


      public HighScoreBoardID BoardID
      {
         get
         {
            // A new board ID is built on every read. Scores from the same mode but with different
            // player counts therefore go to different boards.
            return new HighScoreBoardID(this.gameModeID, this.totalPlayers);
         }
      }


      public bool IsBestScore
      {
         get
         {
            HighScoreBoardID bid = this.BoardID;

            HighScoreBoard board = game.account.GetHighScoreBoard(bid);

            if (board != null)
            {
               List<HighScore> scores = board.scores;
               // Only the entry at index 0 counts as best. A missing board or an empty board gives
               // false.
               if (scores.Count > 0 && scores[0] == this)
               {
                  return true;
               }
            }

            return false;
         }
      }
      #endregion
      #region Import
      public HighScore(NetDataReader reader)
      {
         while (reader.AvailableBytes > 0)
         {
            // Each case must read exactly the type that AddBytesToWriter wrote for that header,
            // because the header says which field follows but not how many bytes it takes.
            byte headerByte = reader.GetByte();
            switch (headerByte)
            {
               case HeaderByte_GameModeID:
                  // GameModeID is sent as a ushort, which matches the cast in AddBytesToWriter.
                  this.gameModeID = (GameModeID)reader.GetUShort();
                  break;

               case HeaderByte_TotalPlayers:
                  this.totalPlayers = reader.GetByte();
                  break;

               case HeaderByte_TotalRoomsCleared:
                  this.totalRoomsCleared = reader.GetUShort();
                  break;

               case HeaderByte_UnixTimestampDateDied:
                  this.unixTimestamp_dateDied = reader.GetInt();
                  break;

               case HeaderByte_TotalEnemiesSlain:
                  this.totalEnemiesSlain = reader.GetUInt();
                  break;

               case HeaderByte_TotalSecondsPlayed:
                  this.totalSecondsPlayed = reader.GetFloat();
                  break;

               case HeaderByte_CharacterLevel:
                  this.characterLevel = reader.GetUShort();
                  break;

               // Stopping at EOF leaves the reader on the byte after this score, so later data in
               // the same stream can still be read.
               case EOF:
                  return;           // Written at the end of every Tallowmere structure.
            }
         }
      }
      #endregion
      #region Export
      public void AddBytesToWriter(NetDataWriter writer)
      {
         writer.Put(HeaderByte_GameModeID);
         writer.Put((ushort)this.gameModeID);

         writer.Put(HeaderByte_TotalPlayers);
         writer.Put(this.totalPlayers);

         writer.Put(HeaderByte_TotalRoomsCleared);
         writer.Put(this.totalRoomsCleared);

         writer.Put(HeaderByte_UnixTimestampDateDied);
         writer.Put(this.unixTimestamp_dateDied);

         // The enemies-slain count is left out when it is zero, and the reader then keeps its
         // default of zero. All other fields are always written.
         if (this.totalEnemiesSlain > 0)
         {
            writer.Put(HeaderByte_TotalEnemiesSlain);
            writer.Put(this.totalEnemiesSlain);
         }

         writer.Put(HeaderByte_TotalSecondsPlayed);
         writer.Put(this.totalSecondsPlayed);

         writer.Put(HeaderByte_CharacterLevel);
         writer.Put(this.characterLevel);

         writer.Put(EOF);     // Written at the end of every Tallowmere structure.
      }
      #endregion

      #region Declarations_Public
      public GameModeID gameModeID;
      public byte totalPlayers;
      public ushort totalRoomsCleared;
      public int unixTimestamp_dateDied;
      public uint totalEnemiesSlain;
      public float totalSecondsPlayed;
      public ushort characterLevel;
      #endregion
   }
}
