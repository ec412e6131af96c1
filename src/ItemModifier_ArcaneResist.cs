/*
 * Holds one arcane resistance amount for an item and exposes it through the ArcaneResist override
 * and an inventory label. The amount is rolled from the item level, passed to the public
 * constructor, or read back through the private constructor. All three routes set the same ushort
 * field, which every other member reads. It is written and read as a tag byte, the value, and a
 * 255 end marker.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public class ItemModifier_ArcaneResist : ItemModifier
    {
        /// <summary>
        /// Tag byte written before the amount. The reader matches on it, so the writer and reader
        /// must agree on this value.
        /// </summary>
        private const byte HeaderByte_Amount = 1;
        
        private ushort amount;
        
        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_ArcaneResist(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_ArcaneResist(ushort newAmount)
        {
            amount = newAmount;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.ArcaneResist;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_ArcaneResist(reader);
        }

        /// <summary>
        /// Reads tag/value pairs until a 255 marker or the end of the buffer. Tag 1 reads a ushort,
        /// and any other byte is passed over so the next byte is taken as a tag.
        /// </summary>
        protected override void _ImportFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte header = reader.GetByte();

                switch (header)
                {
                    case HeaderByte_Amount:
                        amount = reader.GetUShort();
                        break;

                    case 255:
                        return;
                }
            }
        }

        /// <summary>
        /// Writes tag 1, the two-byte amount, then 255 so the reader stops there and leaves any
        /// later bytes in the reader.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Amount);
            writer.Put(amount);

            writer.Put((byte)255);
        }



        /// <summary>
        /// The upper bound grows with item level and has no cap; for example, item level 5 passes 1
        /// and 8 to GetRandomInt.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            int max = combo.ItemLevel + 3;

            return new ItemModifier_ArcaneResist((ushort)seedFactory.GetRandomInt(1, max));
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return New.StringBuilder(GetString("Modifier_XArcaneResist")).Replace("[x]", FormatAmountAsPlusX(amount)).ToString();
            }
        }

        public override ushort ArcaneResist
        {
            get
            {
                return amount;
            }
        }



        /// <summary>
        /// Only items reporting IsShieldOrArmour accept this modifier.
        /// </summary>
        public override bool CanBeAddedTo(InventoryItemStruct itemStruct)
        {
            return itemStruct.IsShieldOrArmour;
        }
    }
}
