/*
 * Defines a modifier with only an ID and a rolling method, carrying no value, custom bytes or
 * label override of its own.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public class ItemModifier_ExtraDamage : ItemModifier
    {
        public override ItemModifierID ItemModifierID
        {
            get
            {
                return ItemModifierID.ExtraDamage;
            }
        }

        /// <summary>
        /// Nothing is rolled; each call returns a new empty instance.
        /// </summary>
        public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory)
        {
            return new ItemModifier_ExtraDamage();
        }
    }
}
