/*
 * Holds a one-byte dodge chance bonus and exposes it through the DodgeChance override and a
 * percent-style label. Unlike most siblings, rolling ignores item level entirely. The public
 * constructor and the reader-based private constructor both set the single field. That field is
 * serialized as tag 1, one byte, then 255.
 */
using LiteNetLib.Utils;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    public class ItemModifier_ExtraDodgeChance : ItemModifier
    {
        /// <summary>
        /// Tag that marks the amount in the serialized bytes. It must stay in step between the
        /// writer and the reader.
        /// </summary>
        private const byte HeaderByte_Amount = 1;
        
        private byte amount;
        
        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_ExtraDodgeChance(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_ExtraDodgeChance(byte newAmount)
        {
            amount = newAmount;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.ExtraDodgeChance;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_ExtraDodgeChance(reader);
        }

        /// <summary>
        /// Stops at a 255 tag or when no bytes remain. Tag 1 reads one byte, and any unknown byte
        /// is passed over, with the next one read as a tag.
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
        /// Tag, one-byte amount, then 255 so the reader halts at the end of this modifier's data.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Amount);
            writer.Put(amount);

            writer.Put((byte)255);
        }



        /// <summary>
        /// Fixed bounds of 1 and 16 are passed regardless of the combo, so item level and rarity
        /// have no effect on this roll.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            return new ItemModifier_ExtraDodgeChance((byte)seedFactory.GetRandomInt(1, 16));
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return New.StringBuilder(GetString("Modifier_DodgeChance")).Replace("[amount]", FormatAmountAsPlusXPercent(amount)).ToString();
            }
        }

        public override byte DodgeChance
        {
            get
            {
                return amount;
            }
        }
    }
}
