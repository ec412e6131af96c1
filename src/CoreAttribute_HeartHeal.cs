/*
 * Works out the share of health a heart restores, starting at 10% and adding each alterant's bonus
 * up to a cap of 25%. The label converts that percentage into health points through the creature
 * struct cached by HardRecalculate. Description shows the raw percentage instead. HardRecalculate
 * must run before the label is read, because that is where parentCreatureStruct is assigned.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_HeartHeal : CoreAttribute
    {
        /// <summary>
        /// Refreshed from the alterant user on every hard recalculation; SoftRecalculate leaves it
        /// unchanged.
        /// </summary>
        CreatureStruct parentCreatureStruct;
        public byte percentage;

        const byte DefaultPercentage = 10;
        const byte MaxPercentage = 25;

        /// <summary>
        /// Turns the whole-number percentage into a fraction for GetAmountOfHealthToRecover, so 25
        /// gives 0.25.
        /// </summary>
        public float PercentageAsFloat => (percentage / 100.0f);

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.HeartHeal;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Add(GetString("CoreAttribute_HeartHealing"));
                StringBuilder healingString = new StringBuilder();
                uint healingDisplayValue = parentCreatureStruct.GetAmountOfHealthToRecover(PercentageAsFloat);
                healingString.Add(healingDisplayValue);

                // The number shown here is health points, not the percentage. Gold marks the
                // default 10% and light blue marks any changed percentage.
                if (percentage == DefaultPercentage)
                    return stringBuilder.Replace("[x]", healingString.ToString().WrapAsFakeGoldColorForCoreAttribute()).ToString();
                else
                    return stringBuilder.Replace("[x]", healingString.ToString().WrapAsLightBlueForCoreAttribute()).ToString();
            }
        }

        public override string Description
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Add(Profile.languageString_description.LocalisedString);
                StringBuilder percentageString = new StringBuilder();
                percentageString.Add(percentage).Add("%");

                // The description's "[x]" receives the percentage itself, such as "18%", coloured
                // by the same default-versus-changed rule as the label.
                if (percentage == DefaultPercentage)
                    stringBuilder.Replace("[x]", percentageString.ToString().WrapAsFakeGoldColorForCoreAttribute());
                else
                    stringBuilder.Replace("[x]", percentageString.ToString().WrapAsLightBlueForCoreAttribute());

                return stringBuilder.ToString();
            }
        }

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            parentCreatureStruct = alterantUser.ThisCreatureStruct;
            alterants.Clear();

            foreach (Alterant alterant in trackerAlterants)
                if (alterant.HeartHealPercentage > 0)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            percentage = DefaultPercentage;

            foreach (Alterant alterant in alterants)
            {
                percentage += alterant.HeartHealPercentage;

                // With bonuses of 8 and 10, the percentage goes 18, then 28. That is clamped to 25
                // and stops the loop.
                if (percentage >= MaxPercentage)
                {
                    percentage = MaxPercentage;
                    break;
                }
            }
        }
    }
}
