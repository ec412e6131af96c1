/*
 * Holds a per-tick health regeneration amount and exposes it through HealthRegenPerTick and an
 * inventory label. The amount is rolled as 10% to 50% of item level with a floor of 1, given
 * directly, or read from bytes. The field is a public uint, so it can be changed after
 * construction. It is serialized as tag 1, four bytes, then a 255 end marker.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public class ItemModifier_ExtraHealthRegenPerTick : ItemModifier
    {
        /// <summary>
        /// Tag that precedes the per-tick amount. The writer and reader must use the same value.
        /// </summary>
        private const byte HeaderByte_AmountPerTick = 1;
        
        /// <summary>
        /// Public field read by HealthRegenPerTick and written out as-is by the serializer.
        /// </summary>
        public uint amountPerTick;
        
        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_ExtraHealthRegenPerTick(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_ExtraHealthRegenPerTick(uint newAmountPerTick)
        {
            amountPerTick = newAmountPerTick;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.ExtraHealthRegenPerTick;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_ExtraHealthRegenPerTick(reader);
        }

        /// <summary>
        /// Reads tags until 255 or no data remains. Tag 1 reads a uint, and other bytes are passed
        /// over and the next byte read as a tag.
        /// </summary>
        protected override void _ImportFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte header = reader.GetByte();

                switch (header)
                {
                    case HeaderByte_AmountPerTick:
                        amountPerTick = reader.GetUInt();
                        break;

                    case 255:
                        return;
                }
            }
        }

        /// <summary>
        /// Writes the tag, the four-byte amount, then 255 to end this modifier's data for the
        /// reader.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_AmountPerTick);
            writer.Put(amountPerTick);

            writer.Put((byte)255);
        }



        /// <summary>
        /// Truncates a float rolled between 0.1 and 0.5 times item level. Because amount is
        /// unsigned, the &lt;= 0 check only catches zero, which becomes 1. For example, level 4
        /// gives 0.4 to 2.0, so a roll of 1.3 becomes 1 and a roll of 0.6 becomes 0 and then 1.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            ushort itemLevel = combo.ItemLevel;
            uint amount = (uint)seedFactory.GetRandomFloat(((float)itemLevel) * 0.1f, ((float)itemLevel) * 0.5f);

            if (amount <= 0)
            {
                amount = 1;
            }

            return new ItemModifier_ExtraHealthRegenPerTick(amount);
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return New.StringBuilder(GetString("Modifier_HealthRegen")).Replace("[amount]", FormatAmountAsPlusX((int)amountPerTick)).ToString();
            }
        }

        public override uint HealthRegenPerTick
        {
            get
            {
                return amountPerTick;
            }
        }
    }
}
