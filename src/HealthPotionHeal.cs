/*
 * Describes one potion heal spread over time: its total amount, the amount paid per tick, and the
 * amount applied so far. It also moves these values to and from LiteNetLib byte streams. Each
 * value is written as a header byte followed by the value, the record is closed by an EOF byte of
 * 255, and the reader loops over headers until it meets that EOF or runs out of bytes.
 */
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
public class HealthPotionHeal
{
   #region Constants
   const byte HeaderByte_AmountPerTick = 2;
   const byte HeaderByte_AmountHealedSoFar = 3;
   const byte HeaderByte_TotalAmount = 4;
   const byte EOF = 255;
   #endregion
   #region Construct
   public HealthPotionHeal(float duration, float newTotalAmount)
   {
      this.totalAmount = (uint)Mathf.CeilToInt(newTotalAmount);

      // Dividing by 0.62, the tick interval that HealthPotionTicker sets, gives the number of
      // ticks. For duration 2 and total 25 that is about 3.23 ticks, and CeilToInt(25 / 3.23)
      // gives 8 per tick.
      float as_chord = (duration / 0.62f);

      this.amountPerTick = (uint)Mathf.CeilToInt(this.totalAmount / as_chord);
   }


   public HealthPotionHeal(NetDataReader reader)
   {
      // A field whose header is absent keeps its default of zero. This is how the zero values that
      // the writer leaves out come back.
      while (reader.AvailableBytes > 0)
      {
         byte headerByte = reader.GetByte();
         switch (headerByte)
         {
            case HeaderByte_AmountPerTick:
               this.amountPerTick = reader.GetUInt();
               break;

            case HeaderByte_AmountHealedSoFar:
               this.amountHealedSoFar = reader.GetUInt();
               break;

            case HeaderByte_TotalAmount:
               this.totalAmount = reader.GetUInt();
               break;

            case EOF:
               return;                  // Written at the end of every Tallowmere structure.
         }
      }
   }
   #endregion
   #region Export
   public void AddBytesToWriter(NetDataWriter writer)
   {
      writer.Put(HeaderByte_AmountPerTick);
      writer.Put(this.amountPerTick);

      // Zero values are left out to save bytes. amountPerTick is always written.
      if (this.amountHealedSoFar > 0)
      {
         writer.Put(HeaderByte_AmountHealedSoFar);
         writer.Put(this.amountHealedSoFar);
      }

      if (this.totalAmount > 0)
      {
         writer.Put(HeaderByte_TotalAmount);
         writer.Put(this.totalAmount);
      }

      writer.Put(EOF);     // Written at the end of every Tallowmere structure.
   }
   #endregion

   #region Declarations_Public
   public uint amountPerTick;
   public uint amountHealedSoFar;
   public uint totalAmount;
   #endregion
}}
