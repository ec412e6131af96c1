/*
 * Adds physical resistance to shields and armour. The ushort amount is rolled from item level and
 * sent as header 1, the value, then the 255 end marker. Built-from-data instances come through
 * _CreateNewFromReader and the private constructor, while rolled ones use the public constructor.
 * The writer and reader must list the fields in the same order.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    /// <summary>
    /// Physical resistance bonus for shields and armour, stored as a ushort.
    /// </summary>
    public class ItemModifier_PhysicalResist : ItemModifier
    {
        private const byte HeaderByte_Amount = 1;
        
        /// <summary>
        /// Keeps its default of 0 if the incoming record has no header 1.
        /// </summary>
        private ushort amount;
        
        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_PhysicalResist(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_PhysicalResist(ushort newAmount)
        {
            amount = newAmount;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.PhysicalResist;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_PhysicalResist(reader);
        }

        protected override void _ImportFromReader(NetDataReader reader)
        {
            // The loop stops at 255 or at the end of the data. Unknown headers take up one byte
            // and are otherwise ignored.
            while (reader.AvailableBytes > 0)
            {
                byte header = reader.GetByte();

                switch (header)
                {
                    case HeaderByte_Amount:
                        // Two bytes, to match the ushort that _AddBytesToWriter puts.
                        amount = reader.GetUShort();
                        break;

                    case 255:
                        return;
                }
            }
        }

        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Amount);
            writer.Put(amount);

            writer.Put((byte)255);
        }



        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            // Larger item levels widen the roll, so ItemLevel 7 gives max 10.
            int max = combo.ItemLevel + 3;

            return new ItemModifier_PhysicalResist((ushort)seedFactory.GetRandomInt(1, max));
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return New.StringBuilder(GetString("Modifier_XPhysicalResist")).Replace("[x]", FormatAmountAsPlusX(amount)).ToString();
            }
        }

        public override ushort PhysicalResist
        {
            get
            {
                return amount;
            }
        }



        public override bool CanBeAddedTo(InventoryItemStruct itemStruct)
        {
            // Only shields and armour qualify, by IsShieldOrArmour.
            return itemStruct.IsShieldOrArmour;
        }
    }
}
