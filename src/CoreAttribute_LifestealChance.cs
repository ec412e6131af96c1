/*
 * Computes the lifesteal chance as a percentage by summing each alterant's chance and capping at
 * 100, and renders it in the localised label. It mirrors the amount attribute on the same
 * AlterantTracker. When this chance is zero but the amount attribute has alterants, Chance reports
 * a default of 5 and the label draws it in fake gold. Name returns the bare localised text without
 * a value.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_LifestealChance : CoreAttribute
    {
        const byte DefaultChance = 5;
        AlterantTracker alterantTracker;
        byte chance;

        public CoreAttribute_LifestealChance(AlterantTracker newAlterantTracker)
        {
            alterantTracker = newAlterantTracker;
        }

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.LifestealChance;
            }
        }

        public override string Name => GetString("CoreAttribute_LifestealChance");

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            alterants.Clear();

            foreach (Alterant alterant in trackerAlterants)
                if (alterant.LifestealChance > 0)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            chance = 0;

            foreach (Alterant alterant in alterants)
                chance += alterant.LifestealChance;

            // The cap is applied once, after the whole sum. For example, 60 plus 50 gives 110,
            // which is stored as 100.
            if (chance > 100)
                chance = 100;
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder chanceName = new StringBuilder();
                chanceName.Add(GetString("CoreAttribute_LifestealChance"));
                // This local holds the reported Chance rather than the raw field, so a substituted
                // 5 is what gets tested and shown.
                byte chance = Chance;

                if (chance == 0)
                {
                    chanceName.Replace("[x]", CanvasMenu.WrapStringAsGrey("0%"));
                }
                else
                {
                    StringBuilder chanceString = new StringBuilder();
                    chanceString.Add(chance).Add("%");

                    if (UseFakeNumbers)
                        chanceName.Replace("[x]", chanceString.ToString().WrapAsFakeGoldColorForCoreAttribute());
                    else
                        chanceName.Replace("[x]", chanceString.ToString().WrapAsLightBlueForCoreAttribute());
                }

                return chanceName.ToString();
            }
        }

        public byte Chance
        {
            get
            {
                if (UseFakeNumbers)
                    return DefaultChance;

                return chance;
            }
        }

        /// <summary>
        /// For example, an amount alterant of 3 with no chance alterant makes this true, and the
        /// label reads a gold "5%". With no tracker it is false, because the null-conditional
        /// result is not greater than 0.
        /// </summary>
        bool UseFakeNumbers => chance == 0 && alterantTracker?.CoreAttribute_LifestealAmount.alterants.Count > 0;
    }
}
