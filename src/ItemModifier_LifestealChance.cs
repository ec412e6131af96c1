/*
 * Gives a weapon a lifesteal chance as a single byte rolled from item level, with the bound
 * capped. It is stored as header 1, the byte, then 255. Rolling builds it through the public
 * constructor, and _CreateNewFromReader builds it through the private one. _AddBytesToWriter and
 * _ImportFromReader must keep the same byte layout.
 */
using LiteNetLib.Utils;
using System.Text;

namespace Tallowmere2
{
    /// <summary>
    /// Chance out of 100 that a hit heals the wearer by the lifesteal amount; weapons only. Stored as
    /// one byte and shown as a percentage.
    /// </summary>
    public class ItemModifier_LifestealChance : ItemModifier
    {
        private const byte HeaderByte_Amount = 1;
        
        /// <summary>
        /// This field is public, while the other amount fields here are private ushorts. It stays 0
        /// if a read never meets header 1.
        /// </summary>
        public byte amount;
        
        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_LifestealChance(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_LifestealChance(byte newAmount)
        {
            amount = newAmount;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.LifestealChance;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_LifestealChance(reader);
        }

        protected override void _ImportFromReader(NetDataReader reader)
        {
            // The loop returns on 255 or stops when the reader is empty. An unknown header is
            // skipped as one byte.
            while (reader.AvailableBytes > 0)
            {
                byte header = reader.GetByte();

                switch (header)
                {
                    case HeaderByte_Amount:
                        // This reads one byte, where the ushort modifiers read two. Changing the
                        // field type means changing both this read and the Put in
                        // _AddBytesToWriter.
                        amount = reader.GetByte();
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
            int max = combo.ItemLevel + 3;
            // The bound is capped at 11 whatever the level: ItemLevel 4 gives 7, but ItemLevel 10
            // gives 13, which is cut to 11.
            if (max > 11)
            {
                max = 11;
            }

            return new ItemModifier_LifestealChance((byte)seedFactory.GetRandomInt(1, max));
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                // The percent formatter is used because the byte is a chance out of 100.
                return New.StringBuilder(GetString("Modifier_XLifestealChance")).Replace("[x]", FormatAmountAsPlusXPercent(amount)).ToString();
            }
        }

        public override byte LifestealChance
        {
            get
            {
                return amount;
            }
        }

        public override bool CanBeAddedTo(InventoryItemStruct itemStruct)
        {
            // Lifesteal works on damage dealt, so only weapons can roll it.
            return itemStruct is WeaponStruct;
        }
    }
}
