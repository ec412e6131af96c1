using LiteNetLib.Utils;

namespace Tallowmere2
{
    /// <summary>
    /// Pulls loot towards the wearer with a Minor, Strong or Super strength, stored as one byte.
    /// </summary>
    public class ItemModifier_Magnetism : ItemModifier
    {
        private const byte HeaderByte_Strength = 1;

        public MagnetismStrength strength;

        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_Magnetism(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_Magnetism(MagnetismStrength newStrength)
        {
            strength = newStrength;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.Magnetism;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_Magnetism(reader);
        }

        /// <summary>
        /// Reads header-tagged fields until the 255 terminator. The strength is read as a byte to
        /// match the writer.
        /// </summary>
        protected override void _ImportFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte header = reader.GetByte();

                switch (header)
                {
                    case HeaderByte_Strength:
                        strength = (MagnetismStrength)reader.GetByte();
                        break;

                    case 255:
                        return;
                }
            }
        }

        /// <summary>
        /// The layout is header 1, one strength byte, then 255, which is the order
        /// _ImportFromReader reads.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Strength);
            writer.Put((byte)strength);

            writer.Put((byte)255);
        }



        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            // Minor, Strong or Super, each equally likely.
            return new ItemModifier_Magnetism((MagnetismStrength)seedFactory.GetRandomInt((int)MagnetismStrength.Minor, (int)MagnetismStrength.Super + 1));
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return strength.MagnetismNameForItemModifier();
            }
        }

        public override MagnetismStrength MagnetismStrength
        {
            get
            {
                return strength;
            }
        }
    }
}
