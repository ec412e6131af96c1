/*
 * Holds a one-byte chest find bonus, rolled in three steps by item level and exposed through the
 * ChestFind override and an inventory label. The private constructor refills the field from
 * serialized bytes. The public constructor takes a value directly, and rolling uses that
 * constructor. The value travels as tag 1, one byte, then a 255 end marker.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public class ItemModifier_ChestFind : ItemModifier
    {
        /// <summary>
        /// Tag that precedes the amount in the serialized bytes. It must match between the writer
        /// and the reader.
        /// </summary>
        private const byte HeaderByte_Amount = 1;
        
        private byte amount;
        

        private ItemModifier_ChestFind(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_ChestFind(byte newAmount)
        {
            amount = newAmount;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.ChestFind;
            }
        }

        public override bool UsesCustomData
        {
            get
            {
                return true;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_ChestFind(reader);
        }

        /// <summary>
        /// Loops over tag bytes until 255 or the buffer runs out. Tag 1 reads one byte into amount,
        /// and unrecognised tags are passed over with the following byte read as the next tag.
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
        /// The trailing 255 lets the reader stop before any bytes that follow this modifier.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Amount);
            writer.Put(amount);

            writer.Put((byte)255);
        }

        /// <summary>
        /// Chooses a cap of 1 up to level 7, 2 up to level 14, and 3 beyond that. It passes cap + 1
        /// as the upper bound, unlike the sibling modifiers that pass their cap directly. For
        /// example, item level 10 gives max 2, so GetRandomInt(1, 3) is called.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            int itemLevel = combo.ItemLevel;
            int max;
            if (itemLevel <= 7)
            {
                max = 1;
            }
            else if (itemLevel <= 14)
            {
                max = 2;
            }
            else
            {
                max = 3;
            }

            return new ItemModifier_ChestFind((byte)seedFactory.GetRandomInt(1, max + 1));
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return New.StringBuilder(GetString("Modifier_XChestFind")).Replace("[x]", FormatAmountAsPlusX(amount)).ToString();
            }
        }

        public override byte ChestFind
        {
            get
            {
                return amount;
            }
        }

        /// <summary>
        /// Only shields or armour, as judged by IsShieldOrArmour, accept this modifier.
        /// </summary>
        public override bool CanBeAddedTo(InventoryItemStruct itemStruct)
        {
            return itemStruct.IsShieldOrArmour;
        }
    }
}
