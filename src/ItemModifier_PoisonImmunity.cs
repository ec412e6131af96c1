/*
 * Grants poison immunity to a shield or armour piece. It has no amount to store, and the roll
 * ignores item level and seed. The reader constructor exists so that _CreateNewFromReader can
 * rebuild it from received data.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    /// <summary>
    /// A flag-only modifier that makes the wearer immune to being poisoned. It carries no amount,
    /// so it writes no payload of its own.
    /// </summary>
    public class ItemModifier_PoisonImmunity : ItemModifier
    {
        private ItemModifier_PoisonImmunity(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_PoisonImmunity()
        {

        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.PoisonImmunity;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_PoisonImmunity(reader);
        }

        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            // Every roll gives the same result, since there is nothing to vary.
            return new ItemModifier_PoisonImmunity();
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return GetString("Modifier_PoisonImmunity");
            }
        }

        public override bool PoisonImmunity
        {
            get
            {
                // This is a constant true: holding the modifier is the whole effect.
                return true;
            }
        }

        public override bool CanBeAddedTo(InventoryItemStruct itemStruct)
        {
            // Restricted to shields and armour through IsShieldOrArmour.
            return itemStruct.IsShieldOrArmour;
        }
    }
}
