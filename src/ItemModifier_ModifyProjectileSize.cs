using LiteNetLib.Utils;

namespace Tallowmere2
{
    /// <summary>
    /// Sets the size of the weapon's projectiles. The size travels as its one-byte ID and is
    /// looked up in the database on read.
    /// </summary>
    public class ItemModifier_ModifyProjectileSize : ItemModifier
    {
        private const byte HeaderByte_SizeID = 1;

        public ProjectileSize size;

        public override bool UsesCustomData { get { return true; } }



        private ItemModifier_ModifyProjectileSize(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_ModifyProjectileSize(ProjectileSize newSize)
        {
            size = newSize;
        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.ModifyProjectileSize;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_ModifyProjectileSize(reader);
        }

        /// <summary>
        /// Reads header-tagged fields until the 255 terminator. A Null ID leaves no size.
        /// </summary>
        protected override void _ImportFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte header = reader.GetByte();

                switch (header)
                {
                    case HeaderByte_SizeID:
                        var sizeID = (ProjectileSizeID)reader.GetByte();
                        size = sizeID == ProjectileSizeID.Null ? null : db.GetProjectileSizeByID(sizeID);
                        break;

                    case 255:
                        return;
                }
            }
        }

        /// <summary>
        /// The layout is header 1, the size ID byte (Null without a size), then 255.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_SizeID);
            writer.Put((byte)(size ? size.id : ProjectileSizeID.Null));

            writer.Put((byte)255);
        }



        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            // Large or Huge, each equally likely.
            var sizeID = (ProjectileSizeID)seedFactory.GetRandomInt((int)ProjectileSizeID.Large, (int)ProjectileSizeID.Huge + 1);
            return new ItemModifier_ModifyProjectileSize(db.GetProjectileSizeByID(sizeID));
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return size ? size.languageStringForInventoryItem.LocalisedString : base.ShortStringForInventoryItem;
            }
        }

        public override ProjectileSize ProjectileSize
        {
            get
            {
                return size;
            }
        }

        /// <summary>
        /// Only ranged weapons launch projectiles.
        /// </summary>
        public override bool CanBeAddedTo(InventoryItemStruct itemStruct)
        {
            return itemStruct.IsRangedWeapon;
        }
    }
}
