/*
 * Holds a signed movement speed adjustment and exposes it through MovementSpeedAdjustment and a
 * colored percent label. The adjustment is rolled from item level plus 6, capped at 16, set
 * directly, or read from bytes. It is stored in a public sbyte, so other code can change it after
 * construction. It is serialized as tag 1, one signed byte, then a 255 marker.
 */
using LiteNetLib.Utils;
using System.Text;

namespace Tallowmere2
{
    public class ItemModifier_ExtraMovementSpeed : ItemModifier
    {
        /// <summary>
        /// Tag for the amount in the byte stream. It is shared by the writer and the reader.
        /// </summary>
        private const byte HeaderByte_Amount = 1;
        
        /// <summary>
        /// Signed so the field can hold negative adjustments. The label picks its sign prefix from
        /// whether it is below zero.
        /// </summary>
        public sbyte amount;
        
        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_ExtraMovementSpeed(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_ExtraMovementSpeed(sbyte newAmount)
        {
            amount = newAmount;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.ExtraMovementSpeed;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_ExtraMovementSpeed(reader);
        }

        /// <summary>
        /// Reads until 255 or the end of data. Tag 1 reads an sbyte, and other bytes are passed
        /// over, with the next byte read as a tag.
        /// </summary>
        protected override void _ImportFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte header = reader.GetByte();

                switch (header)
                {
                    case HeaderByte_Amount:
                        amount = reader.GetSByte();
                        break;

                    case 255:
                        return;
                }
            }
        }

        /// <summary>
        /// Writes the tag, the signed byte, and then 255 to end this modifier's bytes.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Amount);
            writer.Put(amount);

            writer.Put((byte)255);
        }



        /// <summary>
        /// The bound is item level + 6, clamped to 16. For example, level 3 passes 9, and level 12
        /// gives 18, which is clamped to 16. The rolled value is cast to sbyte.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            int max = combo.ItemLevel + 6;
            if (max > 16)
            {
                max = 16;
            }

            return new ItemModifier_ExtraMovementSpeed((sbyte)seedFactory.GetRandomInt(1, max));
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                // Builds the colored number by hand: a color tag from db.color_modifierDivNumber,
                // a sign chosen by amount >= 0, the amount, "%", and a closing tag. The result
                // then replaces "[amount]" in the localized text.
                StringBuilder formatter = New.StringBuilder(GetString("Modifier_MovementSpeed"));
                StringBuilder colorText = New.StringBuilder(ExtensionMethods.ToColorTag(db.color_modifierDivNumber));

                if (amount >= 0)
                {
                    colorText.Add("+");
                }
                else
                {
                    colorText.Add("-");
                }

                colorText.Add((int)amount).Add("%").AddClosingColorTag();

                return formatter.Replace("[amount]", (object)colorText).ToString();
            }
        }

        public override sbyte MovementSpeedAdjustment
        {
            get
            {
                return amount;
            }
        }
    }
}
