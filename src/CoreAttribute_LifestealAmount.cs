/*
 * Computes how much health a lifesteal hit takes by summing each alterant's amount, and renders it
 * in the localised label. It is paired with the chance attribute on the same AlterantTracker. When
 * this sum is zero but the chance attribute has alterants, a default of 1 is reported instead and
 * drawn in fake gold. HardRecalculate filters the alterants and SoftRecalculate sums them into
 * amountToSteal, which AmountToSteal exposes.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_LifestealAmount : CoreAttribute
    {
        const ushort DefaultAmount = 1;
        AlterantTracker alterantTracker;
        ushort amountToSteal;

        public CoreAttribute_LifestealAmount(AlterantTracker newAlterantTracker)
        {
            alterantTracker = newAlterantTracker;
        }

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.LifestealAmount;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Add(GetString("CoreAttribute_Lifesteal"));
                // This reads the reported value, so the default already applies. With only a 10%
                // chance alterant, the label shows a gold "1".
                ushort amount = AmountToSteal;

                if (amount == 0)
                {
                    stringBuilder.Replace("[x]", CanvasMenu.WrapStringAsGrey("0"));
                }
                else
                {
                    StringBuilder stringBuilder2 = new StringBuilder();
                    stringBuilder2.Add(amount);

                    if (UseFakeNumbers)
                        stringBuilder.Replace("[x]", stringBuilder2.ToString().WrapAsFakeGoldColorForCoreAttribute());
                    else
                        stringBuilder.Replace("[x]", stringBuilder2.ToString().WrapAsLightBlueForCoreAttribute());
                }
                
                return stringBuilder.ToString();
            }
        }

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            alterants.Clear();

            foreach (Alterant alterant in trackerAlterants)
                if (alterant.LifestealAmount > 0)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            // Reset so that the sum reflects only the alterants cached by the last hard pass.
            amountToSteal = 0;

            foreach (Alterant alterant in alterants)
                amountToSteal += alterant.LifestealAmount;
        }

        public ushort AmountToSteal
        {
            get
            {
                if (UseFakeNumbers)
                    return DefaultAmount;

                return amountToSteal;
            }
        }

        /// <summary>
        /// The null-conditional makes a missing tracker compare as null, which is never greater
        /// than 0, so no default is substituted without a tracker. The check reads the chance
        /// attribute's list, which that attribute's own HardRecalculate fills.
        /// </summary>
        bool UseFakeNumbers => amountToSteal == 0 && alterantTracker?.CoreAttribute_LifestealChance.alterants.Count > 0;
    }
}
