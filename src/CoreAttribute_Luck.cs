/*
 * Derives the luck percentage from a base of 5 plus each alterant's luck, capped at 100, and shows
 * it in the localised label. HardRecalculate collects the alterants with positive luck, and
 * SoftRecalculate adds them into amount.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_Luck : CoreAttribute
    {
        public byte amount;
        const byte DefaultAmount = 5;

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.Luck;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder nameString = new StringBuilder();
                nameString.Add(GetString("CoreAttribute_Luck"));
                StringBuilder valueString = new StringBuilder();
                valueString.Add(amount).Add("%");

                // The base 5% is drawn in fake gold and any other value in light blue.
                if (amount == DefaultAmount)
                    return nameString.Replace("[x]", valueString.ToString().WrapAsFakeGoldColorForCoreAttribute()).ToString();
                else
                    return nameString.Replace("[x]", valueString.ToString().WrapAsLightBlueForCoreAttribute()).ToString();
            }
        }

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            alterants.Clear();

            foreach (Alterant alterant in trackerAlterants)
                if (alterant.Luck > 0)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            // Starting at the default rather than zero means a creature with no luck alterants
            // still has 5%.
            amount = DefaultAmount;

            foreach (Alterant alterant in alterants)
            {
                amount += alterant.Luck;

                // With luck values of 30 and 70, amount goes 5, then 35, then 105. That is clamped
                // to 100 and stops the loop early.
                if (amount >= 100)
                {
                    amount = 100;
                    break;
                }
            }
        }
    }
}
