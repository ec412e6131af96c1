/*
 * Computes the heart-find chance as a percentage. It starts from a default of 25, adds each
 * alterant's bonus and caps at 100. HardRecalculate selects the alterants with a positive
 * HeartFind and calls SoftRecalculate, and the label shows chance with a percent sign.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_HeartFind : CoreAttribute
    {
        public byte chance;
        const byte DefaultChance = 25;

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.HeartFind;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Add(GetString("CoreAttribute_HeartFind"));
                StringBuilder chanceString = new StringBuilder();
                chanceString.Add(chance).Add("%");

                // The base value of 25 is drawn in the fake-gold colour and any other value in
                // light blue. This lets the label tell the default 25% apart from a changed value.
                if (chance == DefaultChance)
                    return stringBuilder.Replace("[x]", chanceString.ToString().WrapAsFakeGoldColorForCoreAttribute()).ToString();
                else
                    return stringBuilder.Replace("[x]", chanceString.ToString().WrapAsLightBlueForCoreAttribute()).ToString();
            }
        }

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            alterants.Clear();

            foreach (Alterant alterant in trackerAlterants)
                if (alterant.HeartFind > 0)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            chance = DefaultChance;

            foreach (Alterant alterant in alterants)
            {
                chance += alterant.HeartFind;

                // With bonuses of 40 and 50, chance goes 25, then 65, then 115. That is clamped to
                // 100 and ends the loop, since further alterants could only push past the cap.
                if (chance >= 100)
                {
                    chance = 100;
                    break;
                }
            }
        }
    }
}
