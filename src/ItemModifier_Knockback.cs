using LiteNetLib.Utils;

namespace Tallowmere2
{
    /// <summary>
    /// Replaces the weapon's knockback with a Weak, Strong or Super profile. The profile travels
    /// as its one-byte ID and is looked up in the database on read.
    /// </summary>
    public class ItemModifier_Knockback : ItemModifier
    {
        private const byte HeaderByte_ProfileID = 1;

        public KnockbackProfile knockbackProfile;

        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_Knockback(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_Knockback(KnockbackProfile newKnockbackProfile)
        {
            knockbackProfile = newKnockbackProfile;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.Knockback;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_Knockback(reader);
        }

        /// <summary>
        /// Reads header-tagged fields until the 255 terminator. A Null ID leaves no profile.
        /// </summary>
        protected override void _ImportFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte header = reader.GetByte();

                switch (header)
                {
                    case HeaderByte_ProfileID:
                        var profileID = (KnockbackProfileID)reader.GetByte();
                        knockbackProfile = profileID == KnockbackProfileID.Null ? null : db.GetKnockbackProfile(profileID);
                        break;

                    case 255:
                        return;
                }
            }
        }

        /// <summary>
        /// The layout is header 1, the profile ID byte (Null without a profile), then 255.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_ProfileID);
            writer.Put((byte)(knockbackProfile ? knockbackProfile.profileID : KnockbackProfileID.Null));

            writer.Put((byte)255);
        }



        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            // Weak, Strong or Super, each equally likely.
            var profileID = (KnockbackProfileID)seedFactory.GetRandomInt((int)KnockbackProfileID.Weak, (int)KnockbackProfileID.Super + 1);
            return new ItemModifier_Knockback(db.GetKnockbackProfile(profileID));
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return knockbackProfile ? knockbackProfile.NameForItemModifier : base.ShortStringForInventoryItem;
            }
        }

        public override KnockbackProfile KnockbackProfile
        {
            get
            {
                return knockbackProfile;
            }
        }

        /// <summary>
        /// Knockback comes with hits, so only weapons can roll it.
        /// </summary>
        public override bool CanBeAddedTo(InventoryItemStruct itemStruct)
        {
            return itemStruct is WeaponStruct;
        }
    }
}
