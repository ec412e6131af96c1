/*
 * Adds up the extra stun-bomb damage of a creature's alterants and renders it into a localised
 * label. HardRecalculate filters the tracker's alterants to those with a positive stun-bomb bonus
 * and calls SoftRecalculate. SoftRecalculate sums them into amount, which the label reads.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_ExtraStunBombDamage : CoreAttribute
    {
        public uint amount;

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.ExtraStunBombDamage;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();

                stringBuilder.Add(GetString("CoreAttribute_ExtraStunBombDamage"));

                // An empty total is shown as a grey "+0". A total of 4 becomes a light-blue "+4".
                if (amount == 0)
                {
                    stringBuilder.Replace("[x]", CanvasMenu.WrapStringAsGrey("+0"));
                }
                else
                {
                    StringBuilder stringBuilder2 = new StringBuilder();
                    stringBuilder2.Add("+").Add(amount);

                    stringBuilder.Replace("[x]", stringBuilder2.ToString().WrapAsLightBlueForCoreAttribute());
                }

                return stringBuilder.ToString();
            }
        }

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            alterants.Clear();

            // Alterants with no stun-bomb bonus are left out, so the summing loop only sees those
            // that change the total.
            foreach (Alterant alterant in trackerAlterants)
                if (alterant.ExtraStunBombDamage > 0)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            amount = 0;

            foreach (Alterant alterant in alterants)
                amount += alterant.ExtraStunBombDamage;
        }
    }
}
