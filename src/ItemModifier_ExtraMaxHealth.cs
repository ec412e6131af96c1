/*
 * Holds a flat max health increase for non-weapon items and exposes it through MaxHealthIncrease
 * and a label. Rolling scales item level by the combo's ByteValue as a percentage, rounds, floors
 * at 1, then adds 4. The value sits in a public uint, which the constructors, import and any
 * holder may set. It is serialized as tag 1, four bytes, then a 255 marker.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public class ItemModifier_ExtraMaxHealth : ItemModifier
    {
        /// <summary>
        /// Refuses any item that is a WeaponStruct and accepts every other InventoryItemStruct.
        /// </summary>
        public override bool CanBeAddedTo(InventoryItemStruct itemStruct)
        {
            if (itemStruct is WeaponStruct)
            {
                return false;
            }

            return true;
        }



        /// <summary>
        /// Tag written before the amount. The writer and reader must agree on it.
        /// </summary>
        private const byte HeaderByte_Amount = 1;
        
        public uint amount;
        
        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_ExtraMaxHealth(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_ExtraMaxHealth(uint newAmount)
        {
            amount = newAmount;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.ExtraMaxHealth;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_ExtraMaxHealth(reader);
        }

        /// <summary>
        /// Reads until 255 or no data is left. Tag 1 reads a uint, and any other byte is passed
        /// over and the next byte read as a tag.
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
        /// Writes the tag, the four-byte amount, and the 255 marker that tells the reader to stop.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Amount);
            writer.Put(amount);

            writer.Put((byte)255);
        }



        /// <summary>
        /// ByteValue is treated as a percentage of item level. For example, level 10 with ByteValue
        /// 50 gives 10 × 0.5 = 5, then 9 after adding 4. Level 1 with ByteValue 20 rounds 0.2 to 0,
        /// is raised to 1, and ends at 5, so the smallest result is 5.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            uint amount = combo.ItemLevel;
            float adjust = ((float)combo.ByteValue) / 100;

            amount = (uint)Mathf.RoundToInt(((float)amount) * adjust);

            if (amount < 1)
            {
                amount = 1;
            }

            amount += 4;

            return new ItemModifier_ExtraMaxHealth(amount);
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return New.StringBuilder(GetString("Modifier_XMaxHealth")).Replace("[amount]", FormatAmountAsPlusX((int)amount)).ToString();
            }
        }

        public override uint MaxHealthIncrease
        {
            get
            {
                return amount;
            }
        }
    }
}
