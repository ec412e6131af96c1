/*
 * Holds a one-byte crit chance bonus and exposes it through the CritChance override and a percent
 * label. Unlike the siblings that cap the bound, rolling clamps the rolled result to 15. The bonus
 * can also be set directly or read back from bytes. It is serialized as tag 1, one byte, then a
 * 255 marker.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public class ItemModifier_ExtraCritChance : ItemModifier
    {
        /// <summary>
        /// Tag that precedes the amount. The reader matches on the same value.
        /// </summary>
        private const byte HeaderByte_Amount = 1;
        
        private byte amount;
        
        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_ExtraCritChance(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_ExtraCritChance(byte newAmount)
        {
            amount = newAmount;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.ExtraCritChance;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_ExtraCritChance(reader);
        }

        /// <summary>
        /// Reads until 255 or no data is left. Tag 1 reads one byte, and other bytes are passed
        /// over, with the next byte read as a tag.
        /// </summary>
        protected override void _ImportFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte header = reader.GetByte();

                switch (header)
                {
                    case HeaderByte_Amount:
                        amount = reader.GetByte();
                        break;

                    case 255:
                        return;
                }
            }
        }

        /// <summary>
        /// Tag, one byte, then 255 so the reader stops at the end of this modifier.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Amount);
            writer.Put(amount);

            writer.Put((byte)255);
        }



        /// <summary>
        /// The bound item level + 6 has no cap; the rolled value is clamped afterwards. For
        /// example, level 20 passes 26, and a roll of 22 is cut to 15, while a roll of 9 stays 9.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            int itemLevel = (int)combo.ItemLevel;
            int max = itemLevel + 6;
            byte result = (byte)seedFactory.GetRandomInt(1, max);

            if (result > 15)
            {
                result = 15;
            }

            return new ItemModifier_ExtraCritChance(result);
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                // Uses the percent helper and substitutes the result for "[amount]".
                return New.StringBuilder(GetString("Modifier_CritChance")).Replace("[amount]", FormatAmountAsPlusXPercent(amount)).ToString();
            }
        }

        public override byte CritChance
        {
            get
            {
                return amount;
            }
        }
    }
}
