/*
 * Grants stun immunity to a shield or armour piece. It holds no value, and rolling takes nothing
 * from item level or seed. The private reader constructor lets _CreateNewFromReader rebuild it
 * from data.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    /// <summary>
    /// A flag-only modifier that makes the wearer immune to being stunned. It carries no amount,
    /// so it writes no payload of its own.
    /// </summary>
    public class ItemModifier_StunImmunity : ItemModifier
    {
        private ItemModifier_StunImmunity(NetDataReader reader)
        {
            ImportFromReader(reader);
        }

        public ItemModifier_StunImmunity()
        {

        }

        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.StunImmunity;
            }
        }

        public override ItemModifier _CreateNewFromReader(NetDataReader reader)
        {
            return new ItemModifier_StunImmunity(reader);
        }

        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            // Each roll gives an identical modifier.
            return new ItemModifier_StunImmunity();
        }

        public override string ShortStringForInventoryItem
        {
            get
            {
                return GetString("Modifier_StunImmunity");
            }
        }

        public override bool StunImmunity
        {
            get
            {
                // Always true, because having the modifier is the effect.
                return true;
            }
        }

        public override bool CanBeAddedTo(InventoryItemStruct itemStruct)
        {
            // Limited to shields and armour via IsShieldOrArmour.
            return itemStruct.IsShieldOrArmour;
        }
    }
}
