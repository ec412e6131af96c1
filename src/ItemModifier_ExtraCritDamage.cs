/*
 * Holds a flat extra crit damage value for an item and exposes it through ExtraCritDamage and an
 * inventory label. The value is rolled as a fraction of item level, passed in directly, or read
 * from serialized bytes. It is stored in a public uint, so other code can also change it after
 * construction. The value is serialized as tag 1, four bytes, then a 255 end marker.
 */
using LiteNetLib.Utils;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    public class ItemModifier_ExtraCritDamage : ItemModifier
    {
        private const byte HeaderByte_Amount = 1;
        
        /// <summary>
        /// Public, so any holder can overwrite it; whatever it holds at write time is what gets
        /// serialized.
        /// </summary>
        public uint amount;
        
        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_ExtraCritDamage(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_ExtraCritDamage(uint newAmount)
        {
            amount = newAmount;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.ExtraCritDamage;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_ExtraCritDamage(reader);
        }

        /// <summary>
        /// Reads tags until 255 or the end of the data. Tag 1 reads a uint, and other bytes are
        /// passed over, with the next byte treated as a tag.
        /// </summary>
        protected override void _ImportFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte header = reader.GetByte();

                switch (header)
                {
                    case HeaderByte_Amount:
                        amount = reader.GetUInt();
                        break;

                    case 255:
                        return;
                }
            }
        }

        /// <summary>
        /// Writes the tag, the four-byte amount, and the 255 marker that halts the reader.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Amount);
            writer.Put(amount);

            writer.Put((byte)255);
        }



        /// <summary>
        /// Rolls a float between 10% and 50% of item level and truncates it to a whole number, with
        /// a floor of 1. For example, level 20 gives a range of 2.0 to 10.0, so a roll of 6.7
        /// becomes 6. At level 5, a roll of 0.8 truncates to 0 and is raised to 1.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            ushort itemLevel = combo.ItemLevel;
            uint amount = (uint)seedFactory.GetRandomFloat(((float)itemLevel) * 0.1f, ((float)itemLevel) * 0.5f);

            if (amount < 1)
            {
                amount = 1;
            }

            return new ItemModifier_ExtraCritDamage(amount);
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                // The amount is cast to int for formatting; it is substituted for "[amount]" in
                // the localized text.
                return New.StringBuilder(GetString("Modifier_ExtraCritDamage")).Replace("[amount]", FormatAmountAsPlusX((int)amount)).ToString();
            }
        }

        public override uint ExtraCritDamage
        {
            get
            {
                return amount;
            }
        }
    }
}
