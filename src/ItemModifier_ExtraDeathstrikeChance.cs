/*
 * Holds a one-byte deathstrike chance bonus and exposes it through the DeathstrikeChance override
 * and a percent-style label. The bonus is rolled from item level with a cap, given directly, or
 * read back through the private constructor. All paths fill the same field, which is serialized as
 * tag 1, one byte, then a 255 marker.
 */
using LiteNetLib.Utils;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    public class ItemModifier_ExtraDeathstrikeChance : ItemModifier
    {
        /// <summary>
        /// Tag identifying the amount in the byte stream. The writer and reader must share it.
        /// </summary>
        private const byte HeaderByte_Amount = 1;
        
        private byte amount;
        
        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_ExtraDeathstrikeChance(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_ExtraDeathstrikeChance(byte newAmount)
        {
            amount = newAmount;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.ExtraDeathstrikeChance;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_ExtraDeathstrikeChance(reader);
        }

        /// <summary>
        /// Reads until 255 or an empty buffer. Tag 1 reads a byte, and any other value is skipped
        /// and the following byte read as a tag.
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
        /// The trailing 255 stops the reader, keeping later bytes in the buffer untouched.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Amount);
            writer.Put(amount);

            writer.Put((byte)255);
        }



        /// <summary>
        /// The upper bound is item level + 1, capped at 11. For example, level 4 passes 5, and
        /// level 30 would give 31 but is clamped to 11. The result is cast to byte.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            int max = combo.ItemLevel + 1;
            if (max > 11)
            {
                max = 11;
            }

            return new ItemModifier_ExtraDeathstrikeChance((byte)seedFactory.GetRandomInt(1, max));
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                // Uses the percent formatter, unlike the plain plus formatter used by flat-value
                // modifiers.
                return New.StringBuilder(GetString("Modifier_DeathstrikeChance")).Replace("[amount]", FormatAmountAsPlusXPercent(amount)).ToString();
            }
        }

        public override byte DeathstrikeChance
        {
            get
            {
                return amount;
            }
        }
    }
}
