/*
 * Marks an item's projectiles as bouncy, with no stored amount and no custom bytes. Rolling
 * ignores the item level and the seed and just returns a fresh instance. The inventory label is a
 * fixed localized string. Attaching is limited to two specific weapon IDs.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public class ItemModifier_BouncyProjectiles : ItemModifier
    {
        /// <summary>
        /// Reads nothing itself beyond what the base ImportFromReader does, since this class
        /// overrides neither the import nor the write step.
        /// </summary>
        private ItemModifier_BouncyProjectiles(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_BouncyProjectiles()
        {

        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.BouncyProjectiles;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_BouncyProjectiles(reader);
        }

        /// <summary>
        /// Neither the rarity combo nor the seed affects the result, because the modifier has no
        /// value to roll.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            return new ItemModifier_BouncyProjectiles();
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return GetString("Modifier_Bouncy");
            }
        }

        public override bool MakesProjectilesBouncy
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true only for the elemental ball and grenade weapon IDs; every other item ID,
        /// including other weapons, is refused.
        /// </summary>
        public override bool CanBeAddedTo(InventoryItemStruct itemStruct)
        {
            InventoryItemID id = itemStruct.itemID;
            return id == InventoryItemID.Weapon_ElementalBall || id == InventoryItemID.Weapon_Grenade;
        }
    }
}
