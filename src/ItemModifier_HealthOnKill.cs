/*
 * Holds a health-on-kill amount and exposes it through the HealthOnKill override and a colored
 * label. The amount is rolled as 10% to 50% of item level, truncated, with a floor of 1. It can
 * also be set directly or read from bytes. The field is a public uint, and it is serialized as tag
 * 1, four bytes, then a 255 marker.
 */
using LiteNetLib.Utils;
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
    public class ItemModifier_HealthOnKill : ItemModifier
    {
        /// <summary>
        /// Tag that marks the amount in serialized form. It must match between the writer and the
        /// reader.
        /// </summary>
        private const byte HeaderByte_Amount = 1;
        
        /// <summary>
        /// Public field; the serializer writes its current value, whoever set it.
        /// </summary>
        public uint amount;
        
        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_HealthOnKill(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_HealthOnKill(uint newAmount)
        {
            amount = newAmount;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.HealthOnKill;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_HealthOnKill(reader);
        }

        /// <summary>
        /// Reads tags until 255 or the end of the buffer. Tag 1 reads a uint, and other bytes are
        /// passed over, with the next byte read as a tag.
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
        /// Writes the tag, four bytes of amount, then 255 so the reader stops there.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Amount);
            writer.Put(amount);

            writer.Put((byte)255);
        }



        /// <summary>
        /// Truncates a float between 0.1 and 0.5 times item level and raises zero to 1. For
        /// example, level 30 gives 3.0 to 15.0, so 9.8 becomes 9. At level 2, a roll of 0.5 becomes
        /// 0 and then 1.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            ushort itemLevel = combo.ItemLevel;
            uint amount = (uint)seedFactory.GetRandomFloat(((float)itemLevel) * 0.1f, ((float)itemLevel) * 0.5f);

            if (amount < 1)
            {
                amount = 1;
            }

            return new ItemModifier_HealthOnKill(amount);
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                // Assembles the color tag, "+", the amount and a closing tag in a builder, which
                // then replaces "[x]" in the localized text.
                return New.StringBuilder(GetString("Modifier_XHealthOnKill")).Replace("[x]", (object)New.StringBuilder(db.color_modifierDivNumber.ToColorTag()).Add("+").Add(amount).AddClosingColorTag()).ToString();
            }
        }

        public override uint HealthOnKill
        {
            get
            {
                return amount;
            }
        }
    }
}
