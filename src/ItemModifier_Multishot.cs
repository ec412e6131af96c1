using LiteNetLib.Utils;

namespace Tallowmere2
{
    /// <summary>
    /// A flag-only modifier for ranged weapons: like the Multishot blessing, every shot launches
    /// the extra projectiles. It carries no amount, so it writes no payload of its own.
    /// </summary>
    public class ItemModifier_Multishot : ItemModifier
    {
        private const byte Chance = 100;

        private ItemModifier_Multishot(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_Multishot()
        {

        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.Multishot;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_Multishot(reader);
        }

        /// <summary>
        /// Rolling ignores the item level and the seed, because this bonus has no strength.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            return new ItemModifier_Multishot();
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return New.StringBuilder(GetString("Modifier_XMultishotChance")).Replace("[x]", FormatAmountAsPlusXPercent(Chance)).ToString();
            }
        }

        public override byte MultishotChance
        {
            get
            {
                return Chance;
            }
        }

        /// <summary>
        /// Only ranged weapons launch the extra projectiles.
        /// </summary>
        public override bool CanBeAddedTo(InventoryItemStruct itemStruct)
        {
            return itemStruct.IsRangedWeapon;
        }
    }
}
